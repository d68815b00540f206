/*
 * Immutable about-screen data that Newtonsoft builds from JSON through the marked constructor.
 * Concrete deserialized models are exposed through interface-typed properties.
 */
using System.Collections.ObjectModel;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class AboutModel: IAbout
    {
        [JsonConstructor]
        public AboutModel(string supportLink, string feedbackLink, ObservableCollection<SocialIconModel> socialites, string copyright, WebsiteModel website, Logo logo, string slogan)
        {
            SupportLink = supportLink;
            FeedbackLink = feedbackLink;
            Copyright = copyright;
            Website = website;
            Slogan = slogan;
            // Copies the concrete icons into a collection typed by the interface, because an
            // ObservableCollection of SocialIconModel can't be assigned to one of ISocialIcon. A
            // null list makes this constructor throw.
            Socialites = new ObservableCollection<ISocialIcon>(socialites);
            Logo = logo;
        }

        public string SupportLink { get; }
        public string FeedbackLink { get; }

        public string Copyright { get; }

        public IWebsite Website { get; }

        public string Slogan { get; }

        public ObservableCollection<ISocialIcon> Socialites { get; }

        public ILogo Logo { get; }
    }
}
