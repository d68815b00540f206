// Stand-in for MahApps.Metro: the button that closed a message dialog.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MessageDialogResult
    {
        /// <summary>The negative button, or the dialog closed without a button.</summary>
        Negative = 0,

        /// <summary>The affirmative button.</summary>
        Affirmative = 1,
    }
}
