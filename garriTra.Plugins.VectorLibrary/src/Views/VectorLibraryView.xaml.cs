/*
 * WPF user control shown inside the library window; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.VectorLibrary.Views
{
    /// <summary> VectorLibraryView.xaml 的交互逻辑. </summary>
    public partial class VectorLibraryView : UserControl
    {
        public VectorLibraryView()
        {
            this.InitializeComponent();
        }
    }
}
