using System.Windows.Controls;

namespace garriTra.Plugins.Notification.Views
{
    /// <summary>
    /// NotificationsView.xaml 的交互逻辑
    /// </summary>
    public partial class NotificationsView : UserControl
    {
        /// <summary>
        /// The constructor only builds the notifications view content declared in its XAML.
        /// </summary>
        public NotificationsView()
        {
            InitializeComponent();
        }
    }
}
