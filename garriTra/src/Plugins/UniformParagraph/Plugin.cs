/*
 * Registers a ribbon plugin whose button opens the uniform paragraph window through the MvvmCross
 * navigation service, and whose termination closes every open view of that view model; the ribbon
 * reads the button's image and label from the plugin's resources.
 */
namespace garriTra.Plugins.UniformParagraph
{
    using garriTra.Plugins.UniformParagraph.ViewModels;
    using garriTra.Plugins.UniformParagraph.Views;
    using garriTra.Models.Plugin;
    using garriTra.Themes.Extensions.Mvx.Navigation;
    using System;
    using System.Threading.Tasks;

    using MvvmCross;
    using MvvmCross.Navigation;

    using Microsoft.Office.Core;

    [Plugin(212)]
    public class Plugin : IPlugin
    {
        public async Task Initialize()
        {
            // Nothing needs setting up; awaiting a completed task only satisfies the async
            // signature.
            await Task.CompletedTask;
        }

        public async Task Terminate()
        {
            // Closing all UniformParagraphViewModel views keeps no window alive after the plugin
            // stops.
            await Mvx.IoCProvider
                .Resolve<IMvxNavigationService>()
                .CloseAll<UniformParagraphViewModel>();
        }

        /// <summary>
        /// ButtonUniformParagraph OnAction event.
        /// </summary>
        public void RibbonButtonUniformParagraph_OnAction(IRibbonControl control)
        {
            Mvx.IoCProvider
                .Resolve<IMvxNavigationService>()
                .Navigate<UniformParagraphViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonUniformParagraph_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonUniformParagraph_Image;

        public string RibbonButtonUniformParagraph_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonUniformParagraph_Label;
    }
}
