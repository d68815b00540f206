using System;
using System.Linq;
using System.Runtime.InteropServices;
using garriTra.Models.Plugin;
using MvvmCross;

namespace garriTra.Client.Account
{
    /// <summary>
    /// COM-visible with a dual class interface so the add-in's embedded web page can call this
    /// object through script.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Native("Account")]
    public class Native : INative
    {
        public object RefreshRibbonControls(INative.Message config)
        {
            return config.Run(async () =>
            {
                // The plugin is looked up at call time among the add-in's loaded plugins.
                await Mvx.IoCProvider.Resolve<IAddin>().Plugins.OfType<Plugin>().Single().RefreshRibbonControls();
            });
        }
    }
}
