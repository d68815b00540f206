/*
 * Code-behind that only loads the XAML markup of the file-add setup step through
 * InitializeComponent.
 */
using System.Windows;
using MvvmCross.Base;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.ZoomIt.Views
{
    /// <summary>
    /// Interaction logic for ZoomItFileAddView.xaml
    /// </summary>
    public partial class ZoomItFileAddView
    {
        public ZoomItFileAddView()
        {
            this.InitializeComponent();
        }
    }
}
