/*
 * Plugin entry point behind one ribbon button. Initialize makes the button visible, and clicking
 * it opens UniformGuidesViewModel through the MvvmCross navigation service. Terminate closes every
 * open instance of that view model. The label and image callbacks return values from the plugin's
 * resources.
 */
using System.Threading.Tasks;
using MvvmCross;
using garriTra.Models.Plugin;
using garriTra.Plugins.UniformGuides.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross.Navigation;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.UniformGuides
{
    [garriTra.Models.Plugin.Plugin(214)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Starts false, so the ribbon button stays hidden until Initialize has run.
        /// </summary>
        private bool _canUse;

        public string Id => "garriTra.Plugins.UniformGuides";

        public async Task Initialize()
        {
            _canUse = true;
            // Awaits an already completed task, so the method does no real asynchronous work.
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes all open UniformGuidesViewModel views, so no window remains after the plugin
            // ends.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<UniformGuidesViewModel>();
        }

        public bool RibbonButtonUniformGuides_GetVisible(Office.IRibbonControl control) => _canUse;

        /// <summary>
        /// The task from Navigate is discarded, so the click handler returns without waiting for
        /// the view to appear.
        /// </summary>
        public void RibbonButtonUniformGuides_OnAction(Office.IRibbonControl control) =>
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UniformGuidesViewModel>();

        public System.Drawing.Bitmap RibbonButtonUniformGuides_GetImage(Office.IRibbonControl control) =>
            Properties.Resources.RibbonButtonUniformGuides_Image;

        public string RibbonButtonUniformGuides_GetLabel(Office.IRibbonControl control) =>
            Properties.Resources.RibbonButtonUniformGuides_Label;
    }
}
