/*
 * A WPF UserControl with no code-behind logic. The constructor only loads its XAML markup through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload.Uploader
{
    /// <summary>
    /// CommonSlideUploaderView.xaml 的交互逻辑
    /// </summary>
    public partial class CommonSlideUploaderView : UserControl
    {
        public CommonSlideUploaderView()
        {
            InitializeComponent();
        }
    }
}
