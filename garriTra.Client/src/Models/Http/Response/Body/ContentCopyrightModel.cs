namespace garriTra.Client.Models.Http.Response.Body
{
    using Newtonsoft.Json;

    public class ContentCopyrightModel : garriTra.Models.Session.Content.IContentCopyright
    {
        [JsonConstructor]
        public ContentCopyrightModel(string link, string image)
        {
            Link = link;
            Image = image;
        }

        public string Link { get; }
        public string Image { get; }
    }
}
