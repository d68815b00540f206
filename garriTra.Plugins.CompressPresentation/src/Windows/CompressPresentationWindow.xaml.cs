/*
 * Code-behind for a MetroToolWindow subclass whose constructor only loads its XAML-defined
 * content.
 */
using garriTra.Controls.Controls;

namespace garriTra.Plugins.CompressPresentation.Windows
{
    /// <summary>
    /// CompressPresentationWindow.xaml 的交互逻辑
    /// </summary>
    public partial class CompressPresentationWindow : MetroToolWindow
    {
        public CompressPresentationWindow()
        {
            // Must run before any named element from the XAML is accessed.
            InitializeComponent();
        }
    }
}
