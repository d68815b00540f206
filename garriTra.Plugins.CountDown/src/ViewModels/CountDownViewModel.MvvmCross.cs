/*
 * Runs a presentation timer in a small window docked at the top of the screen during a PowerPoint
 * slide show. InitializeViewModel loads the user settings, starts the show at the slide being
 * edited, places and shows the host window, and then starts two DispatcherTimers. A 100 ms timer
 * reads the window's Top to classify its position into CurrentWindowPosition. A one-second timer
 * counts TimeNow down from TotalTime, or up from zero, and updates Progress, the warning state and
 * the overrun state. Ending the show, or overrunning with exit-over-time enabled, closes the
 * window, and FinalizeViewModel detaches the handlers and stops both timers.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Helpers.WindowHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.CountDown.Models;
using garriTra.Plugins.CountDown.Properties;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using garriTra.Theme.Extensions.Mvx.Views;
using garriTra.Theme.Extensions.Models;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;

namespace garriTra.Plugins.CountDown.ViewModels
{
    /// <summary>
    /// 倒计时 ViewModel
    /// </summary>
    public class CountDownViewModel : MetroFuncDialogModel
    {
        private readonly IAddin _addin;
        private readonly IMvxLog _log;
        /// <summary>
        /// Docked position set in SlideShowWindowShow; the position timer compares the window's Top
        /// with its Y to recognise the docked state.
        /// </summary>
        private Point _dp;
        private bool _isAlwaysShowWindow;
        private bool _isCountDown;
        private bool _isExitOverTime;
        /// <summary>
        /// Backing field of IsPaused: true means the one-second counting timer is stopped; it
        /// starts out false, so counting runs as soon as CalculateTimer starts.
        /// </summary>
        private bool _shouldBeStart;
        private bool _isSummaryPopup;
        private bool _isTotalTimeLessThanZero;
        private bool _isWarn;
        private bool _isWarningTime;
        private string _minText = "00";
        private IMvxCommand _playOrPauseCommand;
        private double _currentProgress;
        private IMvxCommand _resetCommand;
        private string _secText = "00";
        private TimeSpan _useTimer;
        private DispatcherTimer _showTotalTimeTimer;
        private DispatcherTimer _showTimeTimer;
        /// <summary>
        /// Title bar height of the host window; setting Top to its negative pushes only the title
        /// bar above the screen edge while the body stays visible.
        /// </summary>
        private int _topHeight;
        private double _userTotalTime;
        private double _userTotalTimeEnd;
        private MetroMvxWindow _hostWindow;
        /// <summary>
        /// Number of pixels left visible at the top of the screen when the window is tucked away,
        /// so the progress bar stays in view.
        /// </summary>
        private readonly double _progressBarHeight = 16;

        public CountDownViewModel(IMvxLog log, IAddin addin)
        {
            _log = log;
            _addin = addin;
        }

        /// <summary>
        /// 窗体当前位置
        /// </summary>
        public WindowPosition CurrentWindowPosition { get; set; }


        /// <summary>
        /// 用户配置
        /// </summary>
        private void LoadSettings()
        {
            var settings = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default, "CountDownSettings", false, null);

            TotalTime = settings.TotalTimeValue.ActualValue;
            WarningTime = settings.WarningTimeValue.ActualValue;
            _isWarningTime = settings.IsWarningTime;
            _isCountDown = settings.IsCountDown;
            _isSummaryPopup = settings.IsSummaryPopup;
            _isExitOverTime = settings.IsExitOverTime;
            // TotalTime is in seconds: a count-down starts full, e.g. 600 gives 10:00, while a
            // count-up starts at 00:00.
            TimeNow = _isCountDown ? TimeSpan.FromSeconds(TotalTime) : TimeSpan.Zero;

            _isAlwaysShowWindow = settings.IsAlwaysShowWindow;
        }

        /// <summary>
        /// 窗体初始化
        /// </summary>
        /// <returns></returns>
        public override async Task InitializeViewModel()
        {
            /*
             * await base.InitializeViewModel() 等待 ViewModel 初始化,确保后续获取父窗口正确
             */
            await base.InitializeViewModel();

            LoadSettings();
            // The host window comes from the presenter's view for this view model; if none is
            // found, the method returns before any show, handler or timer is set up.
            _hostWindow = ((HWndView<Window, MetroMvxWindowPresentationAttribute>)HWndViewsHelper.GetHWndWindow(Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>(), this))?.View as MetroMvxWindow;
            if (_hostWindow == null)
                return;

            //隐藏所有窗口
            _hostWindow?.Hide();

            //开启放映
            ActivePresentation?.SlideShowSettings.Run();
            var slideShowWin = ActivePresentation?.SlideShowWindow;
            // Jumps the running show to the slide currently viewed in the editing window, so the
            // show does not restart from the first slide.
            if (SlideHelper.GetViewSlide(ActiveWindow) is Slide slide)
            {
                int slideIndex = slide.SlideIndex;
                slideShowWin?.View.GotoSlide(slideIndex);
            }

            //事件

            SlideShowWindowShow(slideShowWin);
            // Order matters: SlideShowWindowShow needs _hostWindow, and CalculateTimer creates
            // _showTotalTimeTimer, which the IsPaused setter starts and stops.
            LoadTimer();
            CalculateTimer();
            
        }

        /// <summary>
        /// 关闭 SlideShowEnd 事件绑定,解决退出迅速退出放映出现关闭异常问题
        /// </summary>
        /// <returns></returns>
        public override async Task FinalizeViewModel()
        {
            await base.FinalizeViewModel();
            // Removes the show-end handler so a show ending after this view model is finalised no
            // longer tries to close its window.
            _addin.AppEvents.SlideShowEnd -= OnPowerPointEventsSlideShowEnd_Sync;
            _showTimeTimer?.Stop();
            _showTotalTimeTimer?.Stop();
            if (_hostWindow != null)
            {
                _hostWindow.MouseLeftButtonDown -= OnHostWindowMouseLeftButtonDown;
                _hostWindow.MouseLeave -= OnHostWindowMouseLeave;
                _hostWindow.MouseEnter -= OnHostWindowMouseEnter;
            }
        }

        /// <summary>
        /// 载入计时器
        /// </summary>
        private void LoadTimer()
        {
            // Position watcher: every 100 ms it turns the window's Top into a WindowPosition value
            // that HideToSorb and the mouse handlers rely on.
            _showTimeTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(100)
            };

            //根据窗体顶部位置判断窗体当前状态
            _showTimeTimer.Tick += (o, aj) =>
            {
                // Top at zero or below the screen edge, or exactly at the docked Y, counts as
                // Default when docked and Manual otherwise; e.g. with a 32 px title bar a Top of
                // -32 is Default and a Top of 200 is Manual.
                if (_hostWindow.Top >= 0 || Math.Abs(_hostWindow.Top - _dp.Y) == 0)
                {
                    if (Math.Abs(_hostWindow.Top - _dp.Y) == 0)
                    {
                        CurrentWindowPosition = WindowPosition.Default;
                    }
                    else
                    {
                        CurrentWindowPosition = WindowPosition.Manual;
                    }
                }
                else
                {
                    // The tucked-away Top is -Height + 16, e.g. -84 for a 100 px window; any other
                    // negative Top is treated as Sorb.
                    if (Math.Abs(_hostWindow.Top - ((0 - _hostWindow.Height) + ProgressBarHeight)) == 0)
                    {
                        CurrentWindowPosition = WindowPosition.SorbHide;
                    }
                    else
                    {
                        // HideToSorb is only requested when the position first becomes Sorb, not
                        // on every tick.
                        if (CurrentWindowPosition != WindowPosition.Sorb)
                            HideToSorb();
                        CurrentWindowPosition = WindowPosition.Sorb;
                    }
                }
                
            };
            _showTimeTimer.Start();

            // Five seconds after start the window tucks itself away; this runs on a pool thread,
            // which is why HideToSorb marshals its work to the main thread.
            Task.Run(async () =>
            {
                await Task.Delay(5000);
                HideToSorb();
            });

        }

        /// <summary>
        /// 重置
        /// </summary>
        private void ResetTimer()
        {
            // Reset pauses counting, clears warning, overrun and progress, and reloads the
            // settings, which restores TimeNow to its start value; counting resumes only through
            // the play command.
            IsWarning = false;
            IsTotalTimeLessThanZero = false;
            IsPaused = true;
            Progress = 0;
            LoadSettings();
        }

        /// <summary>
        /// 倒记时循环计算
        /// </summary>
        private void CalculateTimer()
        {
            _showTotalTimeTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            _showTotalTimeTimer.Tick += (o, aj) =>
            {
                if (_isCountDown)
                {
                    // Count-down example: TotalTime 600 and TimeNow 450 give Progress 0.25; after
                    // zero TimeNow goes negative, e.g. -30 gives 1.05, and the overrun flag is
                    // set.
                    TimeNow = TimeNow.Subtract(TimeSpan.FromSeconds(1));
                    IsTotalTimeLessThanZero = TimeNow.TotalSeconds < 0;
                    HideTimer();
                    Progress = (TotalTime - TimeNow.TotalSeconds) / TotalTime;
                    if (TimeNow.TotalSeconds <= WarningTime && _isWarningTime)
                        ShowingCallToAction();
                }
                else
                {
                    TimeNow = TimeNow.Add(TimeSpan.FromSeconds(1));
                    // Count-up overruns only when strictly past TotalTime, so reaching exactly
                    // TotalTime is not yet an overrun.
                    IsTotalTimeLessThanZero = TimeNow.TotalSeconds > TotalTime;
                    HideTimer();
                    Progress = TimeNow.TotalSeconds / TotalTime;
                    // Example: TotalTime 600 and WarningTime 60 start the warning at TimeNow 540,
                    // and it stays requested on every later tick.
                    if (TotalTime - TimeNow.TotalSeconds <= WarningTime &&
                        _isWarningTime)
                        ShowingCallToAction();
                }
            };
            _showTotalTimeTimer.Start();
        }

        private void HideTimer()
        {
            // Once overrun, the warning is cleared; ShowingCallToAction also refuses to set it
            // again, so the overrun state alone is shown.
            if (_isTotalTimeLessThanZero)
                IsWarning = false;
            if (_isTotalTimeLessThanZero && _isExitOverTime)
                _hostWindow.Close();
        }

        /// <summary>
        /// 到倒计时警告时间触发
        /// 标记提醒,并将窗口显示到屏幕上方
        /// </summary>
        private void ShowingCallToAction()
        {
            // Raises the warning and drops the window to its docked Top so the timer is visible,
            // unless the window is in the Custom position.
            if (_isWarningTime && !_isTotalTimeLessThanZero)
            {
                IsWarning = true;
                if (CurrentWindowPosition != WindowPosition.Custom)
                {
                    _hostWindow.Top = -_topHeight;
                }
            }
        }

        //窗体显示
        private void SlideShowWindowShow(SlideShowWindow slideShowWindow)
        {
            //设置订阅事件
            _addin.AppEvents.SlideShowEnd -= OnPowerPointEventsSlideShowEnd_Sync;
            // Removing before adding keeps a single subscription even if this method runs more
            // than once.
            _addin.AppEvents.SlideShowEnd += OnPowerPointEventsSlideShowEnd_Sync;

            _topHeight = _hostWindow.TitleBarHeight;
            //窗口显示到屏幕上方
            _dp = new Point(slideShowWindow.Left + 30, -_topHeight);
            _hostWindow.Left = _dp.X;
            _hostWindow.Top = _dp.Y;

            WindowHelper.SetWindowOwner(_hostWindow, IntPtr.Zero);

            //鼠标移动走,趋势向上
            _hostWindow.MouseLeftButtonDown -= OnHostWindowMouseLeftButtonDown;
            _hostWindow.MouseLeftButtonDown += OnHostWindowMouseLeftButtonDown;


            _hostWindow.MouseLeave -= OnHostWindowMouseLeave;
            _hostWindow.MouseLeave += OnHostWindowMouseLeave;

            _hostWindow.MouseEnter -= OnHostWindowMouseEnter;
            _hostWindow.MouseEnter += OnHostWindowMouseEnter;

            _hostWindow.Show();
        }

        /// <summary>
        /// 放映结束事件
        /// </summary>
        /// <param name="Wn"></param>
        /// <param name="EndShow"></param>
        private void OnPowerPointEventsSlideShowEnd_Sync(object Wn, object EndShow)
        {
            _hostWindow?.Close();
        }

        /// <summary>
        /// 播放鼠标点击事件
        /// </summary>
        private void OnPlayOrPauseCommandClick()
        {
            // Toggles the pause state; the IsPaused setter then stops or restarts the one-second
            // timer.
            IsPaused = !_shouldBeStart;
        }

        /// <summary>
        /// 重置命令 
        /// </summary>
        private void OnResetCommandClick()
        {
            ResetTimer();
        }

        #region 拖动

        private void OnHostWindowMouseLeftButtonDown(object o, MouseButtonEventArgs e)
        {
            // Lets the user drag the window while the left button is held; a Top that no longer
            // matches the docked or hidden value becomes Manual or Sorb on the next position tick.
            Window.GetWindow(_hostWindow)?.DragMove();
        }

        #endregion

        private void OnHostWindowMouseLeave(object o, MouseEventArgs e)
        {
            HideToSorb();
        }

        private void OnPresentationClose(Presentation presentation)
        {
            _hostWindow?.Close();
        }

        private void OnHostWindowMouseEnter(object o, MouseEventArgs e)
        {
            // Hovering a tucked-away window drops it to its docked Top; the next position tick
            // then sees the docked Y and records Default.
            if (CurrentWindowPosition == WindowPosition.SorbHide)
            {
                _hostWindow.Top = -_topHeight;
                CurrentWindowPosition = WindowPosition.Sorb;
            }
        }


        /// <summary>
        /// 收缩到顶部
        /// </summary>
        private void HideToSorb()
        {
            InvokeOnMainThreadAsync(() =>
            {

                // A window already tucked away, or in the Custom position, is left where it is.
                if (CurrentWindowPosition == WindowPosition.SorbHide || CurrentWindowPosition == WindowPosition.Custom)
                {
                    return;
                }
                // With always-show set, or while warning, the window stays docked; otherwise only
                // the bottom 16 px remain on screen.
                if (_isAlwaysShowWindow || IsWarning)
                {
                    _hostWindow.Top = -_topHeight;
                }
                else
                {
                    _hostWindow.Top = ((0 - _hostWindow.Height) + ProgressBarHeight);
                }

            }, true);
        }

        #region bind 属性

        /// <summary>
        /// 倒计时总时间
        /// </summary>
        public double TotalTime
        {
            get => _userTotalTime;
            set => SetProperty(ref _userTotalTime, value);
        }

        /// <summary>
        /// 倒计时警告时间
        /// </summary>
        public double WarningTime
        {
            get => _userTotalTimeEnd;
            set => SetProperty(ref _userTotalTimeEnd, value);
        }

        /// <summary>
        /// 倒计时现在时间
        /// </summary>
        public TimeSpan TimeNow
        {
            get => _useTimer;
            set
            {
                // Minutes and Seconds are only rebuilt when the value actually changed; Math.Abs
                // keeps an overrun of -90 s shown as 01:30, and the Minutes component drops whole
                // hours.
                if (!SetProperty(ref _useTimer, value)) return;
                Minutes = Math.Abs(value.Minutes).ToString("00");
                Seconds = Math.Abs(value.Seconds).ToString("00");
            }
        }

        /// <summary>
        /// 倒计时分钟
        /// </summary>
        public string Minutes
        {
            get => _minText;
            set => SetProperty(ref _minText, value);
        }

        /// <summary>
        /// 倒计时秒钟
        /// </summary>
        public string Seconds
        {
            get => _secText;
            set
            {
                SetProperty(ref _secText, value);
            }
        }

        /// <summary>
        /// 进度条
        /// </summary>
        public double Progress
        {
            get => _currentProgress;
            set => SetProperty(ref _currentProgress, value);
        }

        /// <summary>
        /// 进度条高度
        /// </summary>
        public double ProgressBarHeight => _progressBarHeight;


        /// <summary>
        /// 当前倒计时是否已到达 TotalTime 限制时间
        /// </summary>
        public bool IsTotalTimeLessThanZero
        {
            get => _isTotalTimeLessThanZero;
            set => SetProperty(ref _isTotalTimeLessThanZero, value);
        }

        /// <summary>
        /// 是否需要提醒
        /// </summary>
        public bool IsWarning
        {
            get => _isWarn;
            set => SetProperty(ref _isWarn, value);
        }

        /// <summary>
        /// 是否暂停
        /// </summary>
        public bool IsPaused
        {
            get => _shouldBeStart;
            set
            {
                // Stops or restarts the counting timer only on a real change, so setting the same
                // value twice has no effect.
                if (!SetProperty(ref _shouldBeStart, value)) return;
                if (value)
                    _showTotalTimeTimer.Stop();
                else
                    _showTotalTimeTimer.Start();
            }
        }

        /// <summary>
        /// 放映窗口上的播放按钮
        /// </summary>
        public IMvxCommand PlayOrPauseCommand => _playOrPauseCommand ?? (_playOrPauseCommand = new MvxCommand(OnPlayOrPauseCommandClick));

        /// <summary>
        /// 重置命令
        /// </summary>
        public IMvxCommand ResetCommand => _resetCommand ?? (_resetCommand = new MvxCommand(OnResetCommandClick));

        #endregion
    }
}
