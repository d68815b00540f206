/*
 * Code-behind for the bulletin view; it only builds the content declared in its XAML.
 */
using System.Windows.Controls;

namespace garriTra.Plugins.Notification.Views
{
    /// <summary>
    /// BulletinView.xaml 的交互逻辑
    /// </summary>
    public partial class BulletinView : UserControl
    {
        public BulletinView()
        {
            InitializeComponent();
        }
    }
}
