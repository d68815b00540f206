/*
 * A WPF UserControl whose only code is the InitializeComponent call that loads its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload
{
    /// <summary>
    /// UploadersView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadersView : UserControl
    {
        public UploadersView()
        {
            InitializeComponent();
        }
    }
}
