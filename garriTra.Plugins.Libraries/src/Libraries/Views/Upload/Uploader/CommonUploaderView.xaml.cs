/*
 * A WPF UserControl whose constructor only runs InitializeComponent to load its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.Uploader
{
    /// <summary>
    /// CommonUploaderView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonUploaderView : UserControl
    {
        public CommonUploaderView()
        {
            InitializeComponent();
        }
    }
}
