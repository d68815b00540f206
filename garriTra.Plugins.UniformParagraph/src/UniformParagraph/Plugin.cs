/*
 * Exposes a plugin whose ribbon button opens the uniform-paragraph view model through the
 * MvvmCross navigation service, and whose termination closes every open instance of it. Initialize
 * must run before the ribbon asks for visibility, because the flag starts as false.
 */
using garriTra.Plugins.UniformParagraph.ViewModels;
using garriTra.Plugins.UniformParagraph.Views;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Wpf.Presenters;
using MvvmCross.Views;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.UniformParagraph
{
    public class Plugin : Models.Plugin.IPlugin
    {
        private bool _isVisible;

        public string Id => "garriTra.Plugins.UniformParagraph";

        public void Initialize()
        {
            this._isVisible = true;
        }

        public void Terminate()
        {
            // The close task is not awaited, so Terminate returns before the windows finish
            // closing.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<UniformParagraphViewModel>().ConfigureAwait(false);
        }

        public bool RibbonButtonUniformParagraph_GetVisible(Office.IRibbonControl control)
        {
            return this._isVisible;
        }

        public void RibbonButtonUniformParagraph_OnAction(Office.IRibbonControl control)
        {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UniformParagraphViewModel>();
        }
    }
}
