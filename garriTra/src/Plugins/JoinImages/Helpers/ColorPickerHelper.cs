/*
 * Shows a topmost modal color picker seeded with the brush's color, and returns a new brush for
 * the picked color or the same brush when the dialog is not confirmed.
 */
using System.Windows.Media;
using garriTra.Themes.Extensions.Controls;

namespace garriTra.Plugins.JoinImages.Helpers;

public static class ColorPickerHelper
{
    public static SolidColorBrush ShowDialog(SolidColorBrush initializeBrush)
    {
        ColorPickerDialog dialog = new(initializeBrush.Color);
        dialog.Topmost = true;
        var dialogResult = dialog.ShowDialog();
        if (dialogResult == true)
        {
            return new SolidColorBrush(dialog.SelectedColor);
        }

        return initializeBrush;
    }
}
