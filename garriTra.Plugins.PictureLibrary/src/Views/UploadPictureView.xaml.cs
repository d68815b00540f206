/*
 * Code-behind for the upload view. Its constructor only loads the layout defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.PictureLibrary.Views
{
    /// <summary>
    /// UploadPictureView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadPictureView:UserControl
    {
        public UploadPictureView()
        {
            InitializeComponent();
        }
    }
}
