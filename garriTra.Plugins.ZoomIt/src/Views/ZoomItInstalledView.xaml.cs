/*
 * Code-behind that only loads the XAML markup of the installed setup step through
 * InitializeComponent.
 */
using System.Windows;
using MvvmCross.Base;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// ZoomItInstalledView.xaml 的交互逻辑
    /// </summary>
    public partial class ZoomItInstalledView
    {
        public ZoomItInstalledView()
        {
            this.InitializeComponent();
        }
    }
}
