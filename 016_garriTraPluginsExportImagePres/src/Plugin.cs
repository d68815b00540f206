using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportImagePres.Models;
using garriTra.Plugins.ExportImagePres.ViewModels;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using garriTra.Helpers.SettingsHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.ExportImagePres
{
    /// <summary>
    /// 插件实现
    /// </summary>
    public class Plugin : IPlugin
    {

        #region 插件必要参数

        /// <summary>
        /// 插件Id
        /// </summary>
        public string Id => PluginInfos.PluginName;

        #endregion

        /// <summary>
        /// Starts false so the ribbon button stays hidden until Initialize runs; the getter below
        /// reports this flag as the button's visibility.
        /// </summary>
        private bool IsPptVersionSupported = false;

        /// <summary>Initializes the plugin.</summary>
        public void Initialize()
        {
            // Every version counts as supported here, so the button becomes visible as soon as the
            // plugin is initialized.
            IsPptVersionSupported = true;
        }

        /// <summary>
        /// 卸载插件
        /// </summary>
        public void Terminate()
        {
            //关闭所有本插件的窗口
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportImagePresentationViewModel>().ConfigureAwait(false);
        }

        /// <summary>
        /// 按钮功能_导出为图片演示_执行命令
        /// </summary>
        public void RibbonButtonExportImagePresentation_OnAction(IRibbonControl control)
        {
            // Opens the export dialog; the view asks for modal presentation, so the user finishes
            // or closes it before returning to the deck.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportImagePresentationViewModel>();
        }

        /// <summary>
        /// 按钮功能_导出为图片演示_按钮可用性
        /// </summary>
        public bool RibbonButtonExportImagePresentation_GetVisible(IRibbonControl control)
        {
            // Read by the ribbon for the button's visibility, not just whether it is enabled.
            return IsPptVersionSupported;
        }
    }
}
