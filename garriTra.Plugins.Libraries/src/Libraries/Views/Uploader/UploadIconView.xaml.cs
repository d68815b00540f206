/*
 * Code-behind for a WPF user control whose constructor only loads its XAML markup.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Libraries.Views.Uploader
{
    public partial class UploadIconView : UserControl
    {
        public UploadIconView()
        {
            InitializeComponent();
        }
    }
}
