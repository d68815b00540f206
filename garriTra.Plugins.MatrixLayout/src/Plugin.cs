/*
 * Connects a PowerPoint ribbon button to the matrix layout view model. The button reports visible
 * once Initialize has run, clicking it navigates to that view model, and Terminate closes every
 * open instance of it.
 */
using System.Threading.Tasks;
using garriTra.Plugins.MatrixLayout.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.MatrixLayout
{
    public class Plugin : Models.Plugin.IPlugin
    {
        private bool _visible;
        public string Id { get; } = PluginInfos.PluginName;
        public void Initialize()
        {
            _visible = true;
        }
        public void Terminate()
        {
            // The returned task is not waited on, so Terminate returns before the windows finish
            // closing.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<MatrixLayoutViewModel>().ConfigureAwait(false);
        }
        public bool RibbonButtonMatrixLayout_GetVisible(IRibbonControl control)
        {
            return _visible;
        }
        public void RibbonButtonMatrixLayout_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<MatrixLayoutViewModel>();
        }
    }
}
