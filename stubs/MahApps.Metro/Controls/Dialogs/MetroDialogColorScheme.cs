// Stand-in for MahApps.Metro: the colours a dialog takes.
namespace MahApps.Metro.Controls.Dialogs
{
    public enum MetroDialogColorScheme
    {
        /// <summary>The colours of the window's theme.</summary>
        Theme = 0,

        /// <summary>The theme's accent colour as background.</summary>
        Accented = 1,

        /// <summary>The theme's colours swapped.</summary>
        Inverted = 2,
    }
}
