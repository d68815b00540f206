/*
 * Connects the video export to the PowerPoint ribbon. The host calls Initialize at startup, which
 * makes the button visible. The button's callbacks take its label and image from resources and
 * open the export window through MvvmCross navigation. Terminate closes every open export window
 * when PowerPoint shuts down.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.ExportVideo.ViewModels;
using garriTra.Themes.Extensions.Mvx.Navigation;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.ExportVideo
{
    [Plugin(514)]
    public class Plugin : IPlugin
    {
        public string Id
        {
            // This is the same text as PluginInfos.PluginName but kept as a separate literal, so
            // changing one does not change the other.
            get { return "garriTra.Plugins.ExportVideo"; }
        }

        /// <summary>
        /// 初始化，ppt启动时调用
        /// </summary>
        public async Task Initialize()
        {
            // Until this runs, the flag is false and GetVisible hides the button.
            isImplicitlyAvailable = true;
            await Task.CompletedTask;
        }

        /// <summary>
        /// 终止函数，ppt关闭时调用
        /// </summary>
        public async Task Terminate()
        {
            await Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<ExportVideoViewModel>();
        }

        /// <summary>
        /// 导出视频按钮按下的响应事件 
        /// </summary>
        /// <param name="control">IRibbonControl实例</param>
        public void RibbonButtonExportVideo_OnAction(IRibbonControl control)
        {
            //打开窗口
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<ExportVideoViewModel>();
        }

        //定义成员变量
        private bool isImplicitlyAvailable;

        /// <summary>
        /// 该函数是Contributor中配置的ExportVideo按钮的getVisible属性所指向的函数，返回按钮是否可见
        /// 函数签名可由微软提供的RibbonCreator获得
        /// </summary>
        /// <param name="control">ribbon控件</param>
        /// <returns>返回是否可用状态</returns>
        public bool RibbonButtonExportVideo_GetVisible(IRibbonControl control)
        {
            return isImplicitlyAvailable;
        }

        public System.Drawing.Bitmap RibbonButtonExportVideo_GetImage(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportVideo_Image;

        public string RibbonButtonExportVideo_GetLabel(IRibbonControl control) =>
            Properties.Resources.RibbonButtonExportVideo_Label;

    }
}
