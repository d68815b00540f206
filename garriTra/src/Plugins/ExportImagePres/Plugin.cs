/*
 * Hooks the image-presentation export into the host's ribbon. Callbacks supply the button's label,
 * image and visibility, and a click opens ExportImagePresentationViewModel through the MvvmCross
 * navigation service. Initialize switches visibility on, and Terminate closes every open window of
 * that view model.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportImagePres.Models;
using garriTra.Plugins.ExportImagePres.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Navigation;
using System.Threading.Tasks;
using Microsoft.Office.Core;

namespace garriTra.Plugins.ExportImagePres
{
    /// <summary>
    /// 插件实现
    /// </summary>
    [Plugin(512)]
    public class Plugin : IPlugin
    {

        #region 插件必要参数

        /// <summary>
        /// 插件Id
        /// </summary>
        public string Id => "garriTra.Plugins.ExportImagePres";

        #endregion

        /// <summary>
        /// Starts false, so GetVisible hides the ribbon button until Initialize has run.
        /// </summary>
        private bool IsPptVersionSupported = false;

        /// <summary>Initializes the plugin.</summary>
        public async Task Initialize()
        {
            IsPptVersionSupported = true;
            await Task.CompletedTask;
        }

        /// <summary>
        /// 卸载插件
        /// </summary>
        public async Task Terminate()
        {
            //关闭所有本插件的窗口
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportImagePresentationViewModel>();
        }

        /// <summary>
        /// 按钮功能_导出为图片演示_执行命令
        /// </summary>
        public void RibbonButtonExportImagePresentation_OnAction(IRibbonControl control)
        {
            // The navigation task is not awaited, so the ribbon callback returns at once.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportImagePresentationViewModel>();
        }

        /// <summary>
        /// 按钮功能_导出为图片演示_按钮可用性
        /// </summary>
        public bool RibbonButtonExportImagePresentation_GetVisible(IRibbonControl control)
        {
            return IsPptVersionSupported;
        }

        /// <summary>
        /// The label and image come from the plugin's resources; the same label string is also used
        /// as the dialog header.
        /// </summary>
        public System.Drawing.Bitmap RibbonButtonExportImagePresentation_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportImagePresentation_Image;

        public string RibbonButtonExportImagePresentation_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportImagePresentation_Label;
    }
}
