/*
 * A WPF UserControl whose constructor only loads its companion XAML through InitializeComponent
 * and adds no other logic.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Library
{
    /// <summary>
    /// CommonClickAlternativeLibraryView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonClickAlternativeLibraryView : UserControl
    {
        public CommonClickAlternativeLibraryView()
        {
            InitializeComponent();
        }
    }
}
