/*
 * A WPF UserControl that does nothing in code beyond loading its XAML markup via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.Uploader
{
    /// <summary>
    /// IconUploaderView.xaml 的交互逻辑
    /// </summary>
    public partial class IconUploaderView : UserControl
    {
        public IconUploaderView()
        {
            InitializeComponent();
        }
    }
}
