/*
 * Runs Prism on the shared GlobalContainer and starts both logging facades while types are
 * registered.
 */
using System.Windows;
using garriTra.IoC;
using garriTra.Models.Plugin;
using Prism.DryIoc;
using Prism.DryIoc.Ioc;
using Prism.Ioc;
using Prism.Logging;

namespace garriTra.Controls
{
    public class PrismApplication : Prism.DryIoc.PrismApplication
    {
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Both logging facades start here, each showing its errors through 039's window.
            garriTra.IoC.Logger.Initialize(new Models.ErrorDisplay());
            garriTra.Logger.Log.Initialize(new Models.ErrorDispaly());
        }

        /// <summary>
        /// Returning null means this override creates no shell window.
        /// </summary>
        protected override Window CreateShell()
        {
            return null;
        }

        protected override IContainerExtension CreateContainerExtension()
        {
            // Wraps the existing GlobalContainer instance, so Prism registrations and resolutions
            // share it with code that uses GlobalContainer directly.
            return new DryIocContainerExtension(GlobalContainer.Instance);
        }
    }
}
