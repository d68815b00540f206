/*
 * Code-behind that only loads the XAML markup of the not-exist setup step through
 * InitializeComponent.
 */
using System.Windows;
using MvvmCross.Base;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// ZoomItNotExistView.xaml 的交互逻辑
    /// </summary>
    public partial class ZoomItNotExistView
    {
        public ZoomItNotExistView()
        {
            this.InitializeComponent();
        }
    }
}
