/*
 * Hooks a presentation-compression screen into the Office ribbon. The ribbon calls the button's
 * action, image and label callbacks, and the action navigates to CompressPresentationViewModel
 * through the MvvmCross navigation service, resolved from the IoC container on each call.
 * Terminate closes every instance of that view model, so this class keeps no state of its own.
 */
using System;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Plugins.CompressPresentation.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.CompressPresentation
{
    /// <summary>
    /// Plugin can compress ppt file storage size
    /// </summary>
    [Plugin(index: 530)]
    public class Plugin : IPlugin
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public async Task Initialize()
        {
            // Nothing needs setting up; awaiting a completed task only satisfies the async
            // signature.
            await Task.CompletedTask;
        }

        /// <summary>
        /// UI 工具列會調用這個事件
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonCompressPresentation_OnAction(Microsoft.Office.Core.IRibbonControl control)
        {
            // The navigation task is not awaited, so the ribbon handler returns right away.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CompressPresentationViewModel>();
        }

        public System.Drawing.Bitmap RibbonButtonCompressPresentation_GetImage(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.Resources.RibbonButtonCompressPresentation_Image;

        public string RibbonButtonCompressPresentation_GetLabel(Microsoft.Office.Core.IRibbonControl control) =>
            Properties.Resources.RibbonButtonCompressPresentation_Label;

        /// <summary>
        /// 終止化
        /// </summary>
        /// <returns></returns>
        public async Task Terminate()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CompressPresentationViewModel>();
        }
    }
}
