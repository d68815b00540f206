/*
 * A WPF UserControl with no logic beyond the constructor, which loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.UploadManager
{
    /// <summary>
    /// IconUploadManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class IconUploadManagerView : UserControl
    {
        public IconUploadManagerView()
        {
            InitializeComponent();
        }
    }
}
