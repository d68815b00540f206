/*
 * A WPF UserControl with no code of its own beyond loading its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.UploadManager
{
    /// <summary>
    /// ColorUploadManagerView.xaml 的交互逻辑
    /// </summary>
    public partial class ColorUploadManagerView : UserControl
    {
        public ColorUploadManagerView()
        {
            InitializeComponent();
        }
    }
}
