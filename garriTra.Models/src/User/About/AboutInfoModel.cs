/*
 * Holds a support link and a feedback link as strings.
 */
using Newtonsoft.Json;

namespace garriTra.Models.User.About
{
    public class AboutInfoModel
    {
        /// <summary>
        /// Leaves both links null.
        /// </summary>
        public AboutInfoModel()
        {
        }

        /// <summary>
        /// The attribute makes Json.NET use this constructor instead of the empty one.
        /// </summary>
        [JsonConstructor]
        public AboutInfoModel(string supportLink, string feedbackLink)
        {
            this.SupportLink = supportLink;
            this.FeedbackLink = feedbackLink;
        }

        public string SupportLink { get; private set; }
        public string FeedbackLink { get; private set; }
    }
}
