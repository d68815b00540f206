/*
 * Backs a PowerPoint ribbon button that opens a modal uniform-color window for the active document
 * window. Initialize makes the button visible. Each click reads the active window's handle,
 * creates and caches a view model for that handle on first use, then navigates to it, so repeated
 * clicks in one window reuse its state. Terminate closes all open windows of that view model type.
 */
namespace garriTra.Plugins.UniformColor
{
    using garriTra.Helpers.ApplicationHelper;
    using garriTra.Models.Plugin;
    using garriTra.Plugins.UniformColor.ViewModels;
    using garriTra.Theme.Extensions.Mvx.Navigation;
    using garriTra.Theme.Extensions.Mvx.Views;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.PowerPoint;
    using MvvmCross;
    using MvvmCross.Commands;
    using MvvmCross.Navigation;
    using System.Collections.Generic;
    using Application = Microsoft.Office.Interop.PowerPoint.Application;
    using IoC = MvvmCross.Mvx;

    public class Plugin : IPlugin
    {
        private readonly Application _application;

        private readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Keyed by native window handle so each PowerPoint window keeps its own view model across
        /// clicks.
        /// </summary>
        private readonly Dictionary<nint, UniformColorViewModel> _viewModels;

        private bool _visible;


        public Plugin(IMvxNavigationService navigationService)
        {
            // IAddin must already be registered in the container when this plugin is constructed.
            _application = IoC.IoCProvider.Resolve<IAddin>().Application;
            _viewModels = new Dictionary<nint, UniformColorViewModel>();
            _navigationService = navigationService;
        }

        public string Id => "garriTra.Plugins.UniformColor";

        public void Initialize() => _visible = true;

        public void Terminate() => IoC.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<UniformColorViewModel>();

        /// <summary>
        /// Returns false until Initialize has run, so the button stays hidden before then.
        /// </summary>
        public bool RibbonButtonUniformColor_GetVisible(IRibbonControl control) => _visible;



        public void RibbonButtonUniformColor_OnAction(IRibbonControl control)
        {
            var activeWindow = _application.TryGetActiveWindow();
            var hWnd = activeWindow.GetHWnd();
            if (!_viewModels.ContainsKey(hWnd))
            {
                _viewModels[hWnd] = IoC.IoCProvider.IoCConstruct<UniformColorViewModel>();
                _viewModels[hWnd].CurrentWindow = activeWindow;
            }

            // The returned navigation task is discarded, so the click handler returns without
            // awaiting the window.
            _ = _navigationService.Navigate(_viewModels[hWnd]);
        }
    }
}
