using garriTra.Core.Autofac;
using garriTra.Models.Plugin;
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
        /// Returns the Plugin requery task so SafeExecute can await the toolbar refresh.
        /// </summary>
        private async Task RefreshRibbonControls()
        {
            await Container.Current.Resolve<Plugin>().RequeryRibbonControls();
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
