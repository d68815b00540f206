/*
 * A WPF UserControl whose only code is the InitializeComponent call that loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Upload
{
    /// <summary>
    /// UploadManagersView.xaml 的交互逻辑
    /// </summary>
    public partial class UploadManagersView : UserControl
    {
        public UploadManagersView()
        {
            InitializeComponent();
        }
    }
}
