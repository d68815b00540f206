using garriTra.Models.Plugin;
using MvvmCross;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace garriTra.Client.UserCenter
{
    [Native("UserCenter")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Native : INative
    {
        /// <summary>
        /// Returns the Plugin refresh task so SafeExecute can await the toolbar refresh; the plugin
        /// is looked up among the add-in's loaded plugins.
        /// </summary>
        private async Task RefreshRibbonControls()
        {
            await Mvx.IoCProvider.Resolve<IAddin>().Plugins.OfType<Plugin>().Single().RefreshRibbonControls();
        }

        /// <summary>
        /// COM-visible entry point for the embedded account page; its message is passed to
        /// SafeExecute.
        /// </summary>
        public object RefreshRibbonControls(INative.Message config)
        {
            return this.SafeExecute(config, RefreshRibbonControls);
        }
    }
}
