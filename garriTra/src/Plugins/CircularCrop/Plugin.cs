/*
 * Exposes a plugin whose ribbon button opens the circular-crop view through MvvmCross navigation
 * and takes its label from resources; terminating the plugin closes those views.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.CircularCrop.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.CircularCrop
{
    [Plugin(224)]
    public class Plugin : IPlugin
    {
        #region Implementation of IPlugin

        public async Task Initialize()
        {
            // No setup is needed, so this completes at once.
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // The navigation service is resolved from the container on each call rather than held
            // in a field.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CircularCropViewModel>();
        }

        #endregion

        public void RibbonButtonCircularCrop_OnAction(IRibbonControl control) =>
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CircularCropViewModel>();

        /// <summary>
        /// The label does not depend on which control asks.
        /// </summary>
        public string RibbonButtonCircularCrop_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonCircularCrop_Label;
    }
}
