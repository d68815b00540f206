/*
 * Opens and closes the adjustments editor window through the MvvmCross navigation service. A click
 * on the ribbon button navigates to AdjustmentsEditorsViewModel, and Terminate calls CloseAll for
 * that view model. Initialize does no setup.
 */
using garriTra.Models.Plugin;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using System;
using System.Windows.Controls;
using MvvmCross;
using System.Runtime.CompilerServices;
using MvvmCross.Navigation;
using System.Linq.Expressions;
using garriTra.Themes.Extensions.Mvx.Navigation;

namespace garriTra.Plugins.AdjustmentsEditor {
    [Plugin(228)]
    public class Plugin : IPlugin {
        public async Task Initialize() {
            await Task.CompletedTask;
        }

        public async Task Terminate() {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ViewModels.AdjustmentsEditorsViewModel>();
        }

        public void RibbonButtonAdjustmentsEditor_OnAction(Microsoft.Office.Core.IRibbonControl a) {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ViewModels.AdjustmentsEditorsViewModel>();
        }
    }
}
