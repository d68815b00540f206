/*
 * Registers the adjustments editor as a host plugin. Initialize switches on the flag that makes
 * the ribbon button visible, and the button's action opens the editor through the MvvmCross
 * navigation service. Terminate asks that same service to close every open editor view model.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.AdjustmentsEditor.ViewModels;
using garriTra.Plugins.AdjustmentsEditor.Views;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using Microsoft.Office.Core;
using MvvmCross.Navigation;
using System.Threading.Tasks;

namespace garriTra.Plugins.AdjustmentsEditor
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Stays false until Initialize runs, so the ribbon button is hidden before then.
        /// </summary>
        private bool _isEnabled = false;

        public string Id => "garriTra.Plugins.AdjustmentsEditor";

        public void Initialize()
        {
            _isEnabled = true;
        }

        public void Terminate()
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<AdjustmentsEditorsViewModel>().ConfigureAwait(false);

            return;
        }
        
        public bool RibbonButtonAdjustmentsEditor_GetVisible(IRibbonControl control)
        {
            return _isEnabled;
        }

        public void RibbonButtonAdjustmentsEditor_OnAction(IRibbonControl control)
        {
            var _ = Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<AdjustmentsEditorsViewModel>();
        }
    }
}
