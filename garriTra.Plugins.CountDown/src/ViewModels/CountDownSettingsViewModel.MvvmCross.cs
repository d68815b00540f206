/*
 * Backs the countdown settings dialog. The constructor loads the stored JSON settings and a
 * separately stored auto-start flag into bindable properties. While the dialog is open, each
 * change to the total time's current value resets the upper limit of the warning time. SaveCommand
 * writes both stores back, closes this dialog and then navigates to CountDownViewModel. The
 * auto-start flag is kept under its own key because Plugin reads only that key when a slide show
 * begins.
 */
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.CountDown.Models;
using garriTra.Plugins.CountDown.Properties;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.ComponentModel;

namespace garriTra.Plugins.CountDown.ViewModels {
    public class CountDownSettingsViewModel : MetroDialogModel{

        private bool _isAlwaysShowWindow;
        private bool _isAutoStart;
        private bool _isCountDown;
        private bool _isExitOverTime;
        private bool _isSummaryPopup;
        private bool _isWarningTime;
        private IMvxCommand _saveCmd;
        private readonly int _totalTimeInterval;
        private TimeValue _totalTimeValue;
        private TimeValue _warningValue;
        private readonly string _stringFormat;

        /// <summary>
        /// The field defaults are assigned before LoadSettings runs; IsWarningTime is still
        /// overwritten there by the stored value.
        /// </summary>
        public CountDownSettingsViewModel() {
            //按钮状态初始化
            _isWarningTime = true;

            _totalTimeInterval = 1;
            // The custom format "0" keeps no decimal places and rounds, so 5.6 is shown as "6".
            _stringFormat = "{0:0}";

            Header = garriTra.Plugins.CountDown.Properties.Resources.RibbonButtonCountDownSettings_Label;

            // Called from the constructor, so all properties hold the stored values before any
            // view binds to them.
            LoadSettings();
        }

        /// <summary>
        /// 全局范围值
        /// </summary>
        public int TotalTimeInterval => _totalTimeInterval;

        /// <summary>
        /// 倒计时总时间数据
        /// </summary>
        public TimeValue TotalTimeValue {
            // The private setter raises no change notification. That is sufficient here because
            // the only assignment is in LoadSettings, during construction.
            get => _totalTimeValue;
            private set => _totalTimeValue = value;
        }

        /// <summary>
        /// 报过时数据
        /// </summary>
        public TimeValue WarningTimeValue {
            get => _warningValue;
            private set => _warningValue = value;
        }

        /// <summary>
        /// 字符串格式化
        /// </summary>
        public string TimeStringFormat => _stringFormat;

        /// <summary>
        /// 倒计时方式--倒计时
        /// </summary>
        public bool IsCountDown {
            get => _isCountDown;
            set => SetProperty(ref _isCountDown, value);
        }

        /// <summary>
        /// 倒计时方式--计时器
        /// </summary>
        public bool IsExitOverTime {
            get => _isExitOverTime;
            set => SetProperty(ref _isExitOverTime, value);
        }

        /// <summary>
        /// 超时预报警
        /// </summary>
        public bool IsWarningTime {
            get => _isWarningTime;
            set => SetProperty(ref _isWarningTime, value);
        }

        /// <summary>
        /// 自动激活倒计时
        /// </summary>
        public bool IsAutoStart {
            get => _isAutoStart;
            set => SetProperty(ref _isAutoStart, value);
        }

        /// <summary>
        /// 汇报摘要弹窗
        /// </summary>
        public bool IsSummaryPopup {
            get => _isSummaryPopup;
            set => SetProperty(ref _isSummaryPopup, value);
        }

        /// <summary>
        /// 始终显示倒计时窗口
        /// </summary>
        public bool IsAlwaysShowWindow {
            get => _isAlwaysShowWindow;
            set => SetProperty(ref _isAlwaysShowWindow, value);
        }

        /// <summary>
        /// 当前数据单位
        /// </summary>
        public Array TimeUnits => Enum.GetValues(typeof(TimeUnit));


        /// <summary>
        /// The command is created on first read and cached, so every binding gets the same
        /// instance.
        /// </summary>
        public IMvxCommand SaveCommand
            => _saveCmd ?? (_saveCmd = new MvxCommand(Save));
        #region PUBLIC METHOD

        /// <summary>
        /// The order matters. Settings are persisted first, then this dialog is closed, and only
        /// then is the countdown view model navigated to.
        /// </summary>
        private void Save() {
            SaveSettings();
            var navigation = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            navigation.Close(this);
            //打开倒计时器
            navigation.Navigate<CountDownViewModel>();
        }

        #endregion PUBLIC METHOD

        /// <summary>
        /// 加载设置选项
        /// </summary>
        private void LoadSettings() {
            // The lines below read the result's members without a null check, so this call must
            // return an instance.
            var settings        = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default, nameof(Settings.Default.CountDownSettings), false, null);

            //加载设置装图数据
            IsAutoStart         = SettingsHelper.LoadValueSetting(Settings.Default, nameof(Settings.Default.IsAutoStart), false);
            TotalTimeValue      = settings.TotalTimeValue;
            WarningTimeValue    = settings.WarningTimeValue;
            IsWarningTime       = settings.IsWarningTime;
            IsCountDown         = settings.IsCountDown;
            IsSummaryPopup      = settings.IsSummaryPopup;
            IsAlwaysShowWindow  = settings.IsAlwaysShowWindow;
            IsExitOverTime      = settings.IsExitOverTime;

            //绑定事件
            TotalTimeValue.PropertyChanged += TotalTimeValue_PropertyChanged;
        }

        private void TotalTimeValue_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Changes to any other property of the total time, such as its unit, leave the warning
            // range untouched.
            if(e.PropertyName == nameof(TotalTimeValue.CurrentValue))
                ComputeWarningValueRange();
        }

        /// <summary>
        /// 通过总时间计算报时时间重置范围
        /// </summary>
        private void ComputeWarningValueRange() {
            // For the Second unit, the total's ActualValue becomes the maximum as is; for example,
            // 300 gives MaxValue 300. For Minute, the value is first passed through
            // TimeValue.SecondToMinute. Any other unit leaves MaxValue unchanged.
            switch(WarningTimeValue.CurrentUnit) {
                case TimeUnit.Minute:
                    WarningTimeValue.MaxValue = TimeValue.SecondToMinute(TotalTimeValue.ActualValue);
                    break;
                case TimeUnit.Second:
                    WarningTimeValue.MaxValue = TotalTimeValue.ActualValue;
                    break;
            }
        }

        /// <summary>
        /// 保存并覆盖设置选项
        /// </summary>
        private void SaveSettings() {
            // Five of the arguments are bools, so swapping two of them still compiles. The order
            // must match the UserSettings constructor parameters exactly.
            var settings = new UserSettings(TotalTimeValue, WarningTimeValue, IsWarningTime, IsCountDown, IsSummaryPopup, IsAlwaysShowWindow, IsExitOverTime);
            SettingsHelper.SaveJsonSetting(Settings.Default, nameof(Settings.Default.CountDownSettings), settings, false);
            SettingsHelper.SaveValueSetting(Settings.Default, nameof(Settings.Default.IsAutoStart), IsAutoStart);
        }

    }
}
