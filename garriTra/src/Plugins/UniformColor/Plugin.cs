/*
 * Opens a uniform-color window for the active PowerPoint document window from a ribbon button.
 * Initialize takes the host Application from the add-in resolved through the MvvmCross container,
 * and until it has run the button handler does nothing. The handler keeps one
 * UniformColorViewModel per window handle, so pressing the button again in the same window
 * navigates to that same instance. Terminate closes every open view of that view model type.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using AddinExpress.MSO;
using garriTra.Models.Plugin;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Navigation;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using IApplication = garriTra.Models.Plugin.IAddin;
using garriTra.Plugins.UniformColor.ViewModels;

namespace garriTra.Plugins.UniformColor
{
    [garriTra.Models.Plugin.Plugin(213)]
    public class Plugin : IPlugin
    {
        private Application _application;
        /// <summary>
        /// Keyed by each document window's HWND, so every PowerPoint window gets its own view
        /// model.
        /// </summary>
        private readonly Dictionary<IntPtr, UniformColorViewModel> _viewModels;

        public Plugin()
        {
            _viewModels = new Dictionary<IntPtr, UniformColorViewModel>();
        }

        public async Task Initialize()
        {
            _application = Mvx.IoCProvider.Resolve<IApplication>().Application;
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes all windows showing UniformColorViewModel through the navigation service.
            await garriTra.Themes.Extensions.Mvx.Navigation.MetroMvxNavigationExtensions.CloseAll<UniformColorViewModel>(Mvx.IoCProvider.Resolve<IMvxNavigationService>());
        }

        public async void RibbonButtonUniformColor_OnAction(IRibbonControl control)
        {
            // A null application, or an active window that is not a DocumentWindow, makes the
            // click a no-op.
            if (_application?.ActiveWindow is DocumentWindow active)
            {
                var id = (IntPtr) active.HWND;
                var exists = _viewModels.ContainsKey(id);
                if (!exists)
                {
                    // CurrentWindow is set only when the view model is created, so a reused
                    // instance keeps the DocumentWindow it was built for.
                    _viewModels[id] = Mvx.IoCProvider.IoCConstruct<UniformColorViewModel>();
                    var viewModel = _viewModels[id];
                    viewModel.CurrentWindow = active;
                }

                // Navigates to the cached instance rather than a new one, so the view shows that
                // window's existing state.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(_viewModels[id]);
            }
        }

        public string RibbonButtonUniformColor_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonUniformColor_Label;
    }
}
