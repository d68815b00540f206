// Stand-in for MahApps.Metro: the settings of a dialog (captions, fonts, resources, cancellation).
using System.Threading;
using System.Windows;

namespace MahApps.Metro.Controls.Dialogs
{
    public class MetroDialogSettings
    {
        public MetroDialogSettings()
        {
            AffirmativeButtonText = "OK";
            NegativeButtonText = "Cancel";
            DefaultText = "";
            ColorScheme = MetroDialogColorScheme.Theme;
            CancellationToken = CancellationToken.None;
            DialogTitleFontSize = double.NaN;
            DialogMessageFontSize = double.NaN;
            DialogButtonFontSize = double.NaN;
        }

        /// <summary>Caption of the affirmative (OK) button.</summary>
        public string AffirmativeButtonText { get; set; }

        /// <summary>Caption of the negative (Cancel) button.</summary>
        public string NegativeButtonText { get; set; }

        /// <summary>Text an input dialog starts with.</summary>
        public string DefaultText { get; set; }

        public MetroDialogColorScheme ColorScheme { get; set; }

        /// <summary>Token that closes the dialog when cancelled.</summary>
        public CancellationToken CancellationToken { get; set; }

        /// <summary>Font size of the title; NaN keeps the dialog's own.</summary>
        public double DialogTitleFontSize { get; set; }

        /// <summary>Font size of the message; NaN keeps the dialog's own.</summary>
        public double DialogMessageFontSize { get; set; }

        /// <summary>Font size of the buttons; NaN keeps the dialog's own.</summary>
        public double DialogButtonFontSize { get; set; }

        /// <summary>Resources merged into the dialog, or null.</summary>
        public ResourceDictionary CustomResourceDictionary { get; set; }
    }
}
