/*
 * Keyboard and touch navigation over the panel that PanelHelper describes: index-based methods
 * give scroll offsets, page-up and page-down target indices and a step per arrow key, plus
 * vertical and horizontal touch offsets.
 */
using System.Windows;

namespace garriTra.Themes.Core.Controls
{
    /// <summary>
    ///  for wether IScrollInfo or not
    /// </summary>
    public interface IPanelKeyboardHelper
    {
        IPanelHelper PanelHelper { get; set; }

        Point GetOffsets(int index);

        int GetPageUpIndex(int fromIndex);

        int GetPageDownIndex(int fromIndex);

        double GetVerticalOffsetForTouch();

        double GetHorizontalOffsetForTouch();

        int GetUpKeyStep(int fromIndex);

        int GetDownKeyStep(int fromIndex);

        int GetRightKeyStep(int fromIndex);

        int GetLeftKeyStep(int fromIndex);
    }
}
