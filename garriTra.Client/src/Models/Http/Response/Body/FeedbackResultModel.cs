/*
 * Immutable feedback reply read from JSON: an id plus a prompt that is built as AdvertisementModel
 * and exposed as IAdvertisement.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class FeedbackResultModel
    {
        [JsonConstructor]
        public FeedbackResultModel(AdvertisementModel prompt, string id)
        {
            Prompt = prompt;
            Id = id;
        }

        public IAdvertisement Prompt { get; }
        public string Id { get; }
    }
}
