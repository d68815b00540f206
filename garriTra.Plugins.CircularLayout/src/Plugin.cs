/*
 * Exposes the circular layout tool to the host as a plugin. Initialize sets a flag that the ribbon
 * visibility callback returns, so the button stays hidden until the plugin is loaded. Clicking the
 * button resolves the MvvmCross navigation service and opens the CircularLayoutViewModel window,
 * and Terminate closes every open instance of that view model.
 */
using garriTra.Models.Plugin;
using garriTra.Plugins.CircularLayout.ViewModels;
using garriTra.Plugins.CircularLayout.Views;
using garriTra.Theme.Extensions.Mvx;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Theme.Extensions.Mvx.ViewModels;
using MvvmCross;
using System.Windows;
using IMvxNavigationService = MvvmCross.Navigation.IMvxNavigationService;

namespace garriTra.Plugins.CircularLayout
{
    public class Plugin : garriTra.Models.Plugin.IPlugin
    {
        /// <summary>
        /// Starts false so the button is hidden before Initialize runs; Terminate closes the
        /// windows but leaves this flag set.
        /// </summary>
        private bool _IsEnable = false;

        /// <summary>
        /// 插件Id，通常使用插件的命名空间
        /// </summary>
        public string  Id { get { return "garriTra.Plugins.CircularLayout"; } }

        /// <summary>
        /// 加载事件
        /// </summary>
        public void Initialize() { _IsEnable = true; }
        /// <summary>
        /// 关闭事件
        /// </summary>
        public void Terminate() { Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<CircularLayoutViewModel>(); } 

        #region iRibbonControl

        /// <summary>
        /// 可见状态改变事件
        /// </summary>
        public bool RibbonButtonCircularLayout_GetVisible(Microsoft.Office.Core.IRibbonControl control) { return _IsEnable; }

        /// <summary>
        /// 按钮点击事件
        /// </summary>
        public void RibbonButtonCircularLayout_OnAction(Microsoft.Office.Core.IRibbonControl control) { Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CircularLayoutViewModel>(); }

        #endregion
    }
}
