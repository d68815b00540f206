/*
 * Code-behind for the upload icon view. Its constructor only loads the content defined in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Plugins.IconLibrary.Views
{
    /// <summary>
    /// UploadIconView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadIconView
    {
        public UploadIconView()
        {
            InitializeComponent();
        }
    }
}
