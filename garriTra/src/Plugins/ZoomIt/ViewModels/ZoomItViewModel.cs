/*
 * Host dialog view model that owns one ZoomItInstalledViewModel child. On initialization it builds
 * the child through the IoC container and assigns it via SelectedZoomItModel, whose setter starts
 * the child's initialization. It then links the child back to itself as parent.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using CefSharp;
using CefSharp.Wpf;
using garriTra.Themes.Extensions.Models;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;
using aem = AddinExpress.MSO;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.ZoomIt.ViewModels
{
    public class ZoomItViewModel : MetroDialogModel
    {
        private ZoomItInstalledViewModel _selectedZoomItModel;

        public ZoomItInstalledViewModel SelectedZoomItModel
        {
            get => _selectedZoomItModel;
            set
            {
                // The outgoing child is finalized before it is replaced. Neither task is awaited,
                // so finalizing and initializing can overlap.
                _ = _selectedZoomItModel?.FinalizeViewModel();
                SetProperty(ref _selectedZoomItModel, value);
                if (_selectedZoomItModel == null) return;
                _ = _selectedZoomItModel.InitializeViewModel();
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            SelectedZoomItModel = Mvx.IoCProvider.IoCConstruct<ZoomItInstalledViewModel>();
            // The parent link is set after the setter has already started the child's
            // initialization.
            SelectedZoomItModel.ParentViewModel = this;
        }
    }
}
