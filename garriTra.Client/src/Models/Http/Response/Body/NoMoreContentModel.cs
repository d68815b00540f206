/*
 * Immutable message carrying only a description, which ContentsModel takes as its NoMore value
 * when deserialized by Newtonsoft.Json.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session.Content;
    using Newtonsoft.Json;
    public class NoMoreContentModel : INoMoreContent
    {
        [JsonConstructor]
        public NoMoreContentModel(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
