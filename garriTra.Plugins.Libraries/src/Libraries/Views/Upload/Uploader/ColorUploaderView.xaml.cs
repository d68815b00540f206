/*
 * A WPF UserControl whose constructor loads its companion XAML via InitializeComponent and does
 * nothing else.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.Uploader
{
    /// <summary>
    /// ColorUploaderView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorUploaderView : UserControl
    {
        public ColorUploaderView()
        {
            InitializeComponent();
        }
    }
}
