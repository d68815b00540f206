/*
 * Validation reply holding a Valid flag and a prompt; the concrete AdvertisementModel from the
 * constructor is exposed as IAdvertisement.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ValidationResultModel : IValidationResult
    {
        [JsonConstructor]
        public ValidationResultModel(bool valid, AdvertisementModel prompt)
        {
            Valid = valid;
            Prompt = prompt;
        }

        public IAdvertisement Prompt { get; }

        public bool Valid { get; }
    }
}
