/*
 * Holds the enterprise profile area's content: a thumbnail, a title, placeholder text for a code
 * field and a remark field, and a coloured submit button.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    /// <summary>
    /// 企业信息区
    /// </summary>
    public class EnterpriseProfileContent : IEnterpriseProfileContent, IProfileContent
    {
        /// <summary>
        /// Json.NET binds JSON properties to these parameter names, so renaming a parameter stops
        /// that field from being read.
        /// </summary>
        [JsonConstructor]
        public EnterpriseProfileContent(string thumbnail, string title, string codePlaceholder, ColorButtonModel submit,
            string remarkPlaceholder)
        {
            Thumbnail = thumbnail;
            Title = title;
            CodePlaceholder = codePlaceholder;
            Submit = submit;
            RemarkPlaceholder = remarkPlaceholder;
        }


        public string Thumbnail { get; }

        public string Title { get; }

        public string CodePlaceholder { get; }

        /// <summary>
        /// The button arrives as a ColorButtonModel but is exposed only as IColorButton.
        /// </summary>
        public IColorButton Submit { get; }

        public string RemarkPlaceholder { get; }
    }
}
