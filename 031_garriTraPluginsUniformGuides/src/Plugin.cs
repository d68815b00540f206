using MvvmCross;
using garriTra.Models.Plugin;
using garriTra.Plugins.UniformGuides.ViewModels;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross.Navigation;
using Office = Microsoft.Office.Core;

namespace garriTra.Plugins.UniformGuides
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Starts false, so the ribbon button stays hidden until Initialize has run.
        /// </summary>
        private bool _canUse;

        public string Id => "garriTra.Plugins.UniformGuides";

        public void Initialize()
        {
            _canUse = true;
        }

        public void Terminate()
        {
            // Closes any open guides window on unload so none outlives the add-in.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<UniformGuidesViewModel>();
        }

        public bool RibbonButtonUniformGuides_GetVisible(Office.IRibbonControl control) => _canUse;

        /// <summary>
        /// Each click requests a new navigation to the guides view model.
        /// </summary>
        public void RibbonButtonUniformGuides_OnAction(Office.IRibbonControl control) =>
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<UniformGuidesViewModel>();
    }
}
