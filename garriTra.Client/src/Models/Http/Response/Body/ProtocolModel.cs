/*
 * Holds link and imageUrl as plain strings, set once by Newtonsoft.Json through the constructor.
 * Neither value is validated or parsed as a URI here.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ProtocolModel : IProtocol
    {
        [JsonConstructor]
        public ProtocolModel(
            string link,
            string imageUrl)
        {
            this.link = link;
            this.imageUrl = imageUrl;
        }

        private readonly string link;
        private readonly string imageUrl;
        public string Link
        {
            get { return link; }
        }

        public string ImageUrl
        {
            get { return imageUrl; }
        }
    }
}
