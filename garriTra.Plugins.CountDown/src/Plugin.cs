using AddinExpress.MSO;
using MvvmCross.Navigation;
using garriTra.Theme.Extensions.Mvx.Navigation;
using garriTra.Plugins.CountDown.ViewModels;
using garriTra.Plugins.CountDown.Properties;
using garriTra.Helpers.SettingsHelper;
using Microsoft.Office.Core;
using MvvmCross;
using garriTra.Models.Plugin;
using System.Windows;

namespace garriTra.Plugins.CountDown {
    /// <summary>
    /// 提供加载宏的入口，并且实现处理 Ribbon 控件的回调函数
    /// </summary>
    public class Plugin : IPlugin {
        /// <summary>
        /// 插件宿主
        /// </summary>
        private readonly IAddin _addin;

        /// <summary>
        /// 是否初始化成功，决定 Ribbon 控件能否显示
        /// </summary>
        private bool _isInit;

        /// <summary>
        /// 初始化插件
        /// </summary>
        /// <param name="addin">插件宿主</param>
        public Plugin(IAddin addin) {
            _addin = addin;
        }

        /// <summary>
        /// 插件的唯一标识，请不要重复
        /// </summary>
        public string Id => PluginInfos.PluginName;

        /// <summary>
        /// 装载插件入口
        /// </summary>
        public void Initialize() {
            // Set before hooking events. The ribbon visibility callback returns this flag, so the
            // countdown button stays hidden until the host has called Initialize.
            _isInit = true;
            _addin.AppEvents.SlideShowBegin += AppEvents_SlideShowBegin;
        }

        /// <summary>
        /// 卸载插件入口
        /// </summary>
        public void Terminate() {
            // Unhooked first so that a slide show starting during unload cannot open a new timer.
            // Any open settings or timer windows are then closed.
            _addin.AppEvents.SlideShowBegin -= AppEvents_SlideShowBegin;
            var navigation = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            navigation.CloseAll<CountDownSettingsViewModel>();
            navigation.CloseAll<CountDownViewModel>();
        }

        /// <summary>
        /// 当幻灯片开始播放的时候触发此函数
        /// </summary>
        /// <param name="o"></param>
        /// <param name="aj"></param>
        private void AppEvents_SlideShowBegin(object o, object aj) {
            //检查自动倒计时模式是否启用
            var autoStart = SettingsHelper.LoadValueSetting(Settings.Default, nameof(Settings.Default.IsAutoStart), false);
            // Read at every slide show start rather than cached, so a value saved in the settings
            // dialog applies to the next show. A missing setting counts as off.
            if (autoStart)
                Start();
        }

        /// <summary>
        /// 倒计时Ribbon按钮是否可见
        /// </summary>
        public bool RibbonSplitButtonCountDown_GetVisible(IRibbonControl control) {
            return _isInit;
        }

        /// <summary>
        /// 倒计时Ribbon 按钮点击回调函数
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonCountDown_OnAction(IRibbonControl control) {
            Start();
        }

        /// <summary>
        /// 配置面板 Ribbon 按钮点击回调函数
        /// </summary>
        /// <param name="control"></param>
        public void RibbonButtonCountDownSettings_OnAction(IRibbonControl control) {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CountDownSettingsViewModel>();
        }

        /// <summary>
        /// 展示倒计时面板
        /// </summary>
        private void Start() {
            Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate<CountDownViewModel>();
        }
    }
}
