/*
 * Keeps one custom task pane per host application window, keyed by the window handle, and ties a
 * ribbon toggle button's pressed state to that pane's visibility. Sync shows, creates or hides the
 * current window's pane and then invalidates the ribbon control so the button re-reads IsPressed.
 * The first time a window needs a pane, TViewModel is constructed and navigated to, and the
 * presenter's task pane for that view model is stored; later calls reuse the stored pane. Pane
 * visibility changes and the add-in's pane-destroy event both lead back to a ribbon refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Mvx.Presenters;
using AddinExpress.MSO;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Models.Ribbon
{
    /// <summary>
    /// 带TaskPane的Ribbon
    /// </summary>
    public class RibbonButtonStateWithTaskPaneManager<TViewModel> : RibbonButtonStateManagerBase
        where TViewModel : IMvxViewModel
    {
        private readonly IAddin _addin;

        private readonly Func<bool> _getIsAutoStart;

        /// <summary>
        /// 导航服务接口
        /// </summary>
        private readonly IMvxNavigationService _navigationalService;

        /// <summary>
        /// Entries are added per window handle from Application.HWND and are not removed in this
        /// class.
        /// </summary>
        private readonly Dictionary<nint, CustomTaskPane> _paneDictionary;

        /// <summary>
        /// MvxCross 视图展示接口
        /// </summary>
        private readonly IMetroMvxWpfViewPresenter _presenter;

        /// <summary>
        /// True whenever Sync received a value, whether true or false; only then does
        /// HandleIfPressed make an already stored pane visible.
        /// </summary>
        private bool _visible;

        public RibbonButtonStateWithTaskPaneManager([NotNull] string ribbonId, Func<bool> getIsAutoStart) : base(ribbonId)
        {
            _paneDictionary = new Dictionary<nint, CustomTaskPane>();

            _addin = MvvmCross.Mvx.IoCProvider.Resolve<IAddin>();

            _navigationalService = MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>();

            _presenter = MvvmCross.Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>();

            _getIsAutoStart = getIsAutoStart;

            //初始化ADXPane的处理事件（只需要处理ADXPane关闭事件即可）
            _addin.BindingAdxHostWindow.ADXPaneDestroy += ADXHostWindow_ADXPaneDestroy;
        }

        /// <summary>
        /// Read from the current window's pane instead of a field, and false when that window has
        /// no pane yet.
        /// </summary>
        public override bool IsPressed
        {
            get
            {
                var windowHandle               = _addin.Application.HWND;
                if (_paneDictionary.TryGetValue(windowHandle, out var pane))
                {
                    return pane.Visible;
                }

                return false;
            }
            // With no pane for the current window, nothing changes except the ribbon refresh.
            protected set
            {
                // 重置Pane的显示状态
                var windowHandle = _addin.Application.HWND;
                if (_paneDictionary.TryGetValue(windowHandle, out var pane))
                {
                    pane.Visible = value;
                }

                RefreshRibbonButtonPressed();
            }
        }

        public override async void Sync(bool? visible)
        {
            _visible = visible.HasValue;

            try
            {
                // Auto-start runs the pressed path even for null or false, so with false and
                // auto-start set, the pane is first ensured and then hidden.
                if (visible == true || _getIsAutoStart.Invoke())
                {
                    await HandleIfPressed();
                }

                if (visible == false)
                {
                    await HandleIfUnPressed();
                }
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<ILogger>()?.LogError(ex, "Sync ribbon button state failed");
            }

            // Runs after a failure as well, because the exception is logged rather than rethrown.
            RefreshRibbonButtonPressed();
        }

        /// <summary>
        /// ADXPane的关闭事件
        /// </summary>
        private void ADXHostWindow_ADXPaneDestroy(object sender, object control, object inDocument)
        {
            // Null leaves _visible false, so an existing pane keeps its current visibility, and a
            // new pane is created only when auto-start is enabled.
            Sync(null);
        }

        private void CustomPane_VisibleStateChange(CustomTaskPane customTaskPane)
        {
            RefreshRibbonButtonPressed();
        }

        /// <summary>
        /// 按下状态
        /// </summary>
        protected override async Task HandleIfPressed()
        {
            var windowHandle = _addin.Application.HWND;

            if (_paneDictionary.ContainsKey(windowHandle))
            {
                // 切换文档后更新pane可见状态
                var pane1 = _paneDictionary[windowHandle];
                if (_visible)
                {
                    pane1.Visible = true;
                }

                return;
            }

            // Built through the IoC container, which supplies TViewModel's constructor
            // dependencies; the pane is then looked up from the presenter by this same instance.
            var viewModel = (IMvxViewModel)MvvmCross.Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));

            await _navigationalService.Navigate(viewModel);

            var pane  = _presenter.GetHWndTaskPane(viewModel)?.View;
            // When the presenter returns no pane, nothing is stored, so the next pressed Sync for
            // this window navigates again.
            if (pane is not null)
            {
                _paneDictionary[windowHandle] = pane;
                // Removing first keeps a single handler attached if the same pane object is stored
                // again.
                pane.VisibleStateChange -= CustomPane_VisibleStateChange;
                pane.VisibleStateChange += CustomPane_VisibleStateChange;
            }

            // clear
            viewModel = null;
        }

        /// <summary>
        /// 非按下状态
        /// </summary>
        protected override async Task HandleIfUnPressed()
        {
            var windowHandle = _addin.Application.HWND;

            if (_paneDictionary.TryGetValue(windowHandle, out var pane))
            {
                pane.Visible = false;
            }

            await Task.CompletedTask;
        }
    }
}
