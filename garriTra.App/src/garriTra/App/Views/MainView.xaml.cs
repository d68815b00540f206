/*
 * Code-behind for the main window, which MetroMvxWindow ties to MainViewModel; here it only loads
 * its XAML.
 */
using garriTra.App.Properties;
using garriTra.App.ViewModels;
using garriTra.Theme.Extensions.Mvx.Views;

namespace garriTra.App.Views
{
    public partial class MainView : MetroMvxWindow<MainViewModel>
    {
        public MainView()
        {
            InitializeComponent();
        }
    }
}
