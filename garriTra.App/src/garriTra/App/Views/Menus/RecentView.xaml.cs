/*
 * Code-behind for the RecentView menu view; it only loads its XAML.
 */
namespace garriTra.App.Views.Menus
{
    public partial class RecentView
    {
        public RecentView()
        {
            InitializeComponent();
        }
    }
}
