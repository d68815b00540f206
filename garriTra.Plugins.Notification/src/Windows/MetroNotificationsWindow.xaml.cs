/*
 * Window type that Plugin opens through ShowWindow and NotificationsViewModel closes through
 * CloseWindow; its constructor only builds the XAML content.
 */
using garriTra.Controls.Controls;
using garriTra.Plugins.Notification.Views;
using System.Windows;

namespace garriTra.Plugins.Notification.Windows
{
    /// <summary>
    /// MetroNotificationsWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MetroNotificationsWindow : MetroToolWindow
    {
        public MetroNotificationsWindow()
        {
            InitializeComponent();
        }
    }
}
