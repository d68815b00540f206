/*
 * Immutable request body with one Id, which Newtonsoft rebuilds through the JsonConstructor-marked
 * constructor.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Request.Body
{
    public class ValidationModel
    {
        [JsonConstructor]
        public ValidationModel(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }
}
