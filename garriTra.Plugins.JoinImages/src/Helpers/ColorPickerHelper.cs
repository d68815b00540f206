/*
 * Opens a modal colour picker seeded with the given brush's colour. It returns a new brush for the
 * chosen colour, or the same brush instance when the dialog is not confirmed.
 */
using System.Windows.Media;

using garriTra.Theme.Extensions.Controls;

namespace garriTra.Plugins.JoinImages.Helpers
{
    public static class ColorPickerHelper
    {
        public static SolidColorBrush ShowDialog(SolidColorBrush initializeBrush)
        {
            var dialog = new ColorPickerDialog(initializeBrush.Color);
            dialog.ShowDialog();
            if (dialog.DialogResult == true)
            {
                return new SolidColorBrush(dialog.SelectedColor);
            }
            return initializeBrush;
        }
    }
}
