/*
 * Contract for an about screen's data. Socialites is observable, so bound views see items added or
 * removed.
 */
using System.Collections.ObjectModel;

namespace garriTra.Models.Session
{
    public interface IAbout
    {
        string SupportLink { get; }

        string FeedbackLink { get; }

        string Copyright { get; }

        IWebsite Website { get; }

        ILogo Logo { get; }

        string Slogan { get; }

        ObservableCollection<ISocialIcon> Socialites { get; }
    }
}
