/*
 * A WPF UserControl whose constructor only calls InitializeComponent, which loads the companion
 * XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.UploadManager
{
    /// <summary>
    /// CommonUploadManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonUploadManagerView : UserControl
    {
        public CommonUploadManagerView()
        {
            InitializeComponent();
        }
    }
}
