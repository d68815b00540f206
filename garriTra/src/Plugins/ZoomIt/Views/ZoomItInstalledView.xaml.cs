/*
 * Code-behind that only loads its XAML markup through InitializeComponent and adds no behaviour.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// Logique d'interaction pour ZoomItInstalledView.xaml
    /// </summary>
    public partial class ZoomItInstalledView : UserControl
    {
        public ZoomItInstalledView()
        {
            InitializeComponent();
        }
    }
}
