// Stand-in for MahApps.Metro: which buttons a message dialog offers.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogStyle
    {
        /// <summary>Only the affirmative (OK) button.</summary>
        Affirmative = 0,

        /// <summary>The affirmative (OK) and the negative (Cancel) button.</summary>
        AffirmativeAndNegative = 1,
    }
}
