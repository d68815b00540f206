/*
 * Connects the Smooth Transition window to the Office ribbon through MvvmCross, under plugin
 * attribute 421. Ribbon callbacks supply the button image and label, and a button press navigates
 * to SmoothTransitionViewModel. Terminate closes every open instance of that view model.
 */
using garriTra.Models.Plugin;
using System;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.Navigation;
using garriTra.Themes.Extensions.Mvx.Navigation;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmoothTransition.ViewModels;
using garriTra.Plugins.SmoothTransition.Views;

namespace garriTra.Plugins.SmoothTransition
{
    /// <summary>
    /// Plugin principal - Smooth Transition
    /// </summary>
    [garriTra.Models.Plugin.Plugin(421)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public async Task Initialize()
        {
            // Nothing to set up, so the method finishes at once.
            await Task.CompletedTask;
        }

        /// <summary>
        /// 清理
        /// </summary>
        public async Task Terminate()
        {
            // Closes open SmoothTransitionViewModel windows so none stay open after the plugin
            // shuts down.
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<SmoothTransitionViewModel>();
        }

        public void RibbonButtonSmoothTransition_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            // The navigation task is not awaited, so the ribbon callback returns before the window
            // is shown.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<SmoothTransitionViewModel>();
        }

        /// <summary>
        /// The image comes from ResourcesEx, while the label comes from the standard Resources
        /// class.
        /// </summary>
        public System.Drawing.Bitmap RibbonButtonSmoothTransition_GetImage(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.ResourcesEx.RibbonButtonSmoothTransition_Image;

        public string RibbonButtonSmoothTransition_GetLabel(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.Resources.RibbonButtonSmoothTransition_Label;
    }
}
