/*
 * Drives the count-down window shown during a PowerPoint presentation. Settings stored under
 * "CountDownSettings" give the starting seconds and the warning point. A one-second
 * DispatcherTimer subtracts from TimeNow, whose setter refreshes the Minutes and Seconds text, and
 * the count carries on below zero with IsTotalTimeLessThanZero raised. A second timer tracks
 * whether the window is docked at the screen top. A docked window hides to a 5-pixel strip and
 * drops back into view on mouse entry or once the warning point is reached. The window closes when
 * the active presentation's slide show ends.
 */
using garriTra.Controls.Models;
using garriTra.Helpers.SettingsHelper;
using garriTra.Plugins.CountDown.Models;
using garriTra.Plugins.CountDown.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace garriTra.Plugins.CountDown.ViewModels
{
    public partial class CountDownViewModel : MetroFuncWindowModel
    {
        #region constructor.

        public CountDownViewModel()
            : this(null)
        {
        }


        public CountDownViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {
            // Minutes and Seconds start as "00" because the TimeNow setter refreshes them only on
            // a change. A 0 s total leaves TimeNow at its default, so the text would otherwise
            // stay null.
            _isWarningTime= true;
            _minutes = "00";
            _seconds = "00";
            Header = Properties.Resources.RibbonButtonCountDown_Label;
            ContentType = typeof (CountDownWindow);
            LoadSettings();
        }

        #endregion

        #region property.

        /// <summary>
        /// 剩余时间 单位：秒。
        /// </summary>
        public double TotalTime
        {
            get { return _totalTime; }
            set { Set(() => TotalTime, ref _totalTime, value); }
        }

        /// <summary>
        /// 提示时间点 单位：秒。
        /// </summary>
        public double WarningTime
        {
            get { return _warningTime; }
            set { Set(() => WarningTime, ref _warningTime, value); }
        }

        /// <summary>
        /// 是否显示时间。
        /// </summary>
        public bool IsWarningTime
        {
            get { return _isWarningTime; }
            set { Set(() => IsWarningTime, ref _isWarningTime, value); }
        }

        /// <summary>
        /// 剩余时间。
        /// </summary>
        public TimeSpan TimeNow
        {
            get { return _timeNow; }
            set
            {
                if (Set(() => TimeNow, ref _timeNow, value))
                {
                    // Abs keeps the digits positive once the count runs past zero; the sign is
                    // carried by IsTotalTimeLessThanZero. For example, -75 s shows "01" and "15".
                    // Whole hours are folded into the minutes, so 3900 s shows "65".
                    Minutes = Math.Abs((int)value.TotalMinutes).ToString("00");
                    Seconds = Math.Abs(value.Seconds).ToString("00");
                }
            }
        }

        /// <summary>
        /// 分。
        /// </summary>
        public string Minutes
        {
            get { return _minutes; }
            set { Set(() => Minutes, ref _minutes, value); }
        }

        /// <summary>
        /// 秒。
        /// </summary>
        public string Seconds
        {
            get { return _seconds; }
            set { Set(() => Seconds, ref _seconds, value); }
        }

        /// <summary>
        /// 剩余时间小于零。
        /// </summary>
        public bool IsTotalTimeLessThanZero
        {
            get { return _isTotalTimeLessThanZero; }
            set { Set(() => IsTotalTimeLessThanZero, ref _isTotalTimeLessThanZero, value); }
        }
        #endregion

        #region private method.

        /// <summary>
        /// 加载设置项。
        /// </summary>
        private void LoadSettings()
        {
            CountDownUserSettings settings = SettingsHelper.LoadSettings<CountDownUserSettings>(Properties.Settings.Default, "CountDownSettings");
            if (settings != null)
            {
                // ActualValue is in seconds, so TotalTime and WarningTime hold seconds whatever
                // unit was chosen in the settings window.
                TotalTime = settings.TotalTimeValue.ActualValue;
                WarningTime = settings.WarningTimeValue.ActualValue;
                IsWarningTime = settings.IsWarningTime;
            }
            else
            {
                // The defaults are 600 s and 60 s, that is ten minutes and one minute, used when
                // nothing has been saved.
                TotalTime = 600;
                WarningTime = 60;
                IsWarningTime = true;
            }
            // The first display comes from the TimeNow setter, so 600 s shows "10" and "00".
            TimeNow = TimeSpan.FromSeconds(TotalTime);
        }

        public override void InitializeViewModel(Application application)
        {
            base.InitializeViewModel(application);
            InitializeCountDown();
        }

        /// <summary>
        /// 启动自动缩展计时器。
        /// </summary>
        private async void StartTimerStick()
        {
            _timerStick = new DispatcherTimer();
            _timerStick.Tick += TimerStickOnTick;
            _timerStick.Start();
            // After StickAutoHideDelay, the window is hidden only if it is still docked at the top
            // at that moment.
            await Task.Delay(StickAutoHideDelay);
            if (IsStickTop)
            {
                // This leaves 5 pixels on screen for the mouse to enter: a window 100 high gets
                // Top -95. The move runs on the window's dispatcher.
                CountDownWindow.Dispatcher.Invoke(() => CountDownWindow.Top = -CountDownWindow.Height + 5);
            }
        }

        /// <summary>
        /// 启动倒计时计时器。
        /// </summary>
        private void StartTimerCountDown()
        {
            // Each tick subtracts exactly one second, so the display follows the tick count rather
            // than the wall clock.
            _timerCountDown = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };
            _timerCountDown.Tick += TimerCountDownOnTick;
            _timerCountDown.Start();
        }

        #endregion

        #region event handler.

        /// <summary>
        /// 自动缩展时计时器时间处理。
        /// </summary>
        private void TimerStickOnTick(object sender, EventArgs eventArgs)
        {
            if (CountDownWindow != null)
            {
                // Docked means the top edge is at or above 0. The result gates the hide, reveal
                // and warning moves.
                IsStickTop = CountDownWindow.Top <= 0;
            }
        }

        /// <summary>
        /// 倒计时计时器时间处理。
        /// </summary>
        private void TimerCountDownOnTick(object sender, EventArgs eventArgs)
        {
            // The count does not stop at zero: 0 s becomes -1 s, which shows "00" "01" with
            // IsTotalTimeLessThanZero true.
            TimeNow = TimeNow.Subtract(TimeSpan.FromSeconds(1));
            if (CountDownWindow != null)
            {
                IsTotalTimeLessThanZero = TimeNow.TotalSeconds < 0;
                // With WarningTime 60, the window drops into view from 60 s remaining onward.
                // Because this runs on every tick, it re-reveals a docked window even after a
                // mouse leave has hidden it.
                if (TimeNow.TotalSeconds <= WarningTime && IsWarningTime && IsStickTop)
                {
                    if (CountDownWindow != null)
                    {
                        // Setting Top to minus the title bar height keeps only the title bar off
                        // screen and shows the rest of the window.
                        CountDownWindow.Top = -CountDownWindow.TitlebarHeight;
                    }
                }
            }
        }

        /// <summary>
        /// 幻灯片退出事件。
        /// </summary>
        private void ApplicationOnSlideShowEnd(Presentation pres)
        {
            // Only the end of the slide show for the active presentation closes the window; other
            // slide shows ending are ignored.
            if (pres == ActivePresentation)
            {
                CountDownWindow.Close();
            }
        }
        #endregion

        #region command method.

        /// <summary>
        /// 执行导航条鼠标进入命令。
        /// </summary>
        public void ExecuteStickTopMouseEnterCommand()
        {
            if (IsStickTop)
            {
                // This reveals the docked window in the same way the warning check does.
                CountDownWindow.Top = -CountDownWindow.TitlebarHeight;
            }
        }

        /// <summary>
        /// 执行窗体移动命令。
        /// </summary>
        public void ExecuteDragMoveCommand()
        {
            // Nothing happens when there is no window.
            CountDownWindow?.DragMove();
        }

        /// <summary>
        /// 执行窗口鼠标移走命令。
        /// </summary>
        public void ExecuteWindowMouseLeaveCommand()
        {
            if (IsStickTop)
            {
                // This uses the same 5-pixel strip as the automatic hide, so moving the mouse off
                // a docked window tucks it away again.
                CountDownWindow.Top = -CountDownWindow.Height + 5;
            }
        }
        #endregion
    }
}
