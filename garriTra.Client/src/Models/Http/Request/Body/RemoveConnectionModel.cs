/*
 * Immutable request body with one type string, stored as given and exposed read-only.
 */
namespace garriTra.Client.Models.Http.Request.Body
{
    public class RemoveConnectionModel
    {
        private readonly string type;

        public RemoveConnectionModel(string type)
        {
            this.type = type;
        }

        public string Type => type;
    }
}
