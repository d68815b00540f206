using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// One share target whose StringFormat pattern turns the share content into a link.
    /// </summary>
    public class ShareItemModel : IShareItem, garriTra.Models.Session.INameWithId
    {
        [JsonConstructor]
        public ShareItemModel(
            string id,
            string name,
            garriTra.Models.Session.PathIconModel icon,
            string stringFormat,
            bool isQrCodeVisible)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.stringFormat = stringFormat;
            this.isQrCodeVisible = isQrCodeVisible;
        }

        private readonly string id;
        private readonly string name;
        private readonly string stringFormat;
        private readonly garriTra.Models.Session.IPathIcon icon;
        private readonly bool isQrCodeVisible;
        public string Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        public string StringFormat
        {
            get { return stringFormat; }
        }

        public garriTra.Models.Session.IPathIcon Icon
        {
            get { return icon; }
        }

        public bool IsQrCodeVisible
        {
            get { return isQrCodeVisible; }
        }

        /// <summary>
        /// Fills StringFormat's placeholders in order: {0} title, {1} description, {2} url, {3}
        /// image. Title and description are escaped with Uri.EscapeDataString, while url and image
        /// go through UrlHelper.Encode. A null StringFormat makes string.Format throw, and this
        /// method does not catch it.
        /// </summary>
        public string BuildUrl(string title, string description, string url, string image)
        {
            return string.Format(StringFormat,
                System.Uri.EscapeDataString(title),
                System.Uri.EscapeDataString(description),
                garriTra.Helpers.WebHelper.UrlHelper.Encode(url),
                garriTra.Helpers.WebHelper.UrlHelper.Encode(image));
        }
    }
}
