using System;
using System.Runtime.InteropServices;
using garriTra.Models.Plugin;
using garriTra.Components;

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
                // Resolved at call time, so the token reflects whichever user is signed in now.
                await App.Current.Resolve<Plugin>().User.ApplyTokenToBrowser();
            });
        }
    }
}
