/*
 * Read-only profile content made of a thumbnail string, a title, a codePlaceholder string and a
 * colored submit button, which Newtonsoft.Json fills through the constructor.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ProfileContent : IProfileContent
    {
        /// <summary>
        /// The submit parameter is deserialized as a ColorButtonModel and kept as IColorButton. The
        /// three strings are stored exactly as received, with no checks for null or empty values.
        /// </summary>
        [JsonConstructor]
        public ProfileContent(
            string thumbnail,
            string title,
            string codePlaceholder,
            ColorButtonModel submit)
        {
            this.thumbnail = thumbnail;
            this.title = title;
            this.codePlaceholder = codePlaceholder;
            this.submit = submit;
        }

        private readonly string thumbnail;
        private readonly string title;
        private readonly string codePlaceholder;
        private readonly IColorButton submit;
        public string Thumbnail
        {
            get { return thumbnail; }
        }

        public string Title
        {
            get { return title; }
        }

        public string CodePlaceholder
        {
            get { return codePlaceholder; }
        }

        public IColorButton Submit
        {
            get { return submit; }
        }
    }
}
