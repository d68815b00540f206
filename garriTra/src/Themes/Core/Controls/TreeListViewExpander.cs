/*
 * TreeListViewExpander is a ToggleButton whose static constructor points its default style lookup
 * at its own type.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace garriTra.Themes.Core.Controls
{
    public class TreeListViewExpander : ToggleButton
    {
        static TreeListViewExpander()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListViewExpander), new FrameworkPropertyMetadata(typeof(TreeListViewExpander)));
        }
    }
}
