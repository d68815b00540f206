/*
 * Connects the tween feature to the host: Initialize switches the ribbon button on, and the ribbon
 * callbacks report that flag and open the tween window through the MvvmCross navigation service.
 * Terminate asks the same service to close every open TweenViewModel.
 */
using garriTra.Models.Plugin;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Plugins.Tween.ViewModels;
using Microsoft.Office.Core;
using MvvmCross;
using MvvmCross.Navigation;

namespace garriTra.Plugins.Tween
{
    public class Plugin : IPlugin
    {
        /// <summary>
        /// Stays false until Initialize runs, so the ribbon button is hidden before then.
        /// </summary>
        private bool _enabled;

        #region Implementation of IPlugin

        /// <summary>
        /// 唯一ID
        /// </summary>
        public string Id => PluginInfos.PluginName;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            _enabled = true;
        }

        /// <summary>
        /// 终止
        /// </summary>
        public void Terminate()
        {
            // Closes all open tween dialogs at once rather than a single instance.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().CloseAll<TweenViewModel>();
        }

        #endregion

        /// <summary>
        /// 按钮：显示
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        public bool RibbonButtonTween_GetVisible(IRibbonControl control)
        {
            return _enabled;
        }

        /// <summary>
        /// 按钮：点击
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonTween_OnAction(IRibbonControl control)
        {
            // Each click navigates to a new TweenViewModel, which the view shows as a modal
            // window.
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<TweenViewModel>();
        }
    }
}
