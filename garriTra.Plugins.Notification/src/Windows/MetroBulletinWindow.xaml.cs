/*
 * Window class for the single-bulletin popup. It derives from MetroToolWindow, and its constructor
 * only builds the content declared in its XAML.
 */
using garriTra.Controls.Controls;
using garriTra.Plugins.Notification.ViewModels;
using garriTra.Plugins.Notification.Views;
using System.Windows;

namespace garriTra.Plugins.Notification.Windows
{
    /// <summary>
    /// MetroBulletinWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MetroBulletinWindow : MetroToolWindow
    {
        public MetroBulletinWindow()
        {
            InitializeComponent();
        }
    }
}
