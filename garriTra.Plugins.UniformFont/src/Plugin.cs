/*
 * Connects a ribbon button to the uniform-font window: the button is visible only after Initialize
 * runs, clicking it opens UniformFontViewModel through the MvvmCross navigation service, and
 * Terminate closes any such windows.
 */
using garriTra.Models.Plugin;
using Microsoft.Office.Core;

namespace garriTra.Plugins.UniformFont
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Starts false, so the button stays hidden until Initialize is called.
        /// </summary>
        private bool IsInit;
        public string Id => PluginInfos.PluginName;

        public void Initialize()
        {
            IsInit = true;
        }

        public void Terminate()
        {
            Theme.Extensions.Mvx.Navigation.MetroMvxNavigationExtensions.CloseAll<ViewModels.UniformFontViewModel>(MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>());
        }

        public bool RibbonButtonUniformFont_GetVisible(IRibbonControl control) => IsInit;

        public void RibbonButtonUniformFont_OnAction(IRibbonControl control)
        {
            MvvmCross.Mvx.IoCProvider.Resolve<MvvmCross.Navigation.IMvxNavigationService>().Navigate<ViewModels.UniformFontViewModel>();
        }
    }
}
