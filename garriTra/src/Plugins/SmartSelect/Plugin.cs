/*
 * Connects an Office ribbon button to the smart-select window through MvvmCross navigation, and
 * closes any such windows when the plugin terminates. The ribbon callbacks fetch the navigation
 * service from the IoC container on each call, so the container must be set up before any button
 * is clicked.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmartSelect.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.SmartSelect
{
    [Plugin(226)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            // Nothing needs setting up; awaiting a completed task keeps the async signature.
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closes every open SmartSelectViewModel window so none outlive the plugin.
            await Mvx.IoCProvider!.Resolve<IMvxNavigationService>().CloseAll<SmartSelectViewModel>();
        }

        #region ribbon
        public void RibbonButtonSmartSelect_OnAction(IRibbonControl control)
        {
            // The returned task is not awaited, so the click handler returns before the window
            // finishes opening.
            Mvx.IoCProvider!.Resolve<IMvxNavigationService>().Navigate<SmartSelectViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonSmartSelect_GetImage(IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonSmartSelect_Image;

        public string RibbonButtonSmartSelect_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonSmartSelect_Label;
        #endregion
    }
}
