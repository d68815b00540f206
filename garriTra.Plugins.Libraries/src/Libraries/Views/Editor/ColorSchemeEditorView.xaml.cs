/*
 * Code-behind for the window bound to `ColorSchemesEditorViewModel`; its constructor only loads
 * the XAML-defined content.
 */
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Plugins.Libraries.ViewModels.Editor;

namespace garriTra.Plugins.Libraries.Views.Editor
{
    /// <summary>
    /// ColorSchemeEditorView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorSchemeEditorView : MetroMvxWindow<ColorSchemesEditorViewModel>
    {
        public ColorSchemeEditorView()
        {
            InitializeComponent();
        }
    }
}
