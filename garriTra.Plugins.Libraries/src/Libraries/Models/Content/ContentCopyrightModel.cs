using garriTra.Models.Session.Content;


namespace garriTra.Plugins.Libraries.Models.Content
{
    public class ContentCopyrightModel : IContentCopyright
    {
        private readonly string link;
        private readonly string image;


        public ContentCopyrightModel(string link, string image)
        {
            this.link = link;
            this.image = image;
        }


        public string Link
        {
            get { return this.link; }
        }



        public string Image
        {
            get { return this.image; }
        }
    }
}
