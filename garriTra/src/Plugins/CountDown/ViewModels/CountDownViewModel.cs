/*
 * Runs a countdown or count-up timer as a small overlay window beside a PowerPoint slide show.
 * InitializeViewModel starts the show at the slide being edited and reads the settings through
 * LoadCounter. It then pins the overlay to the slide show window's left edge and starts a
 * one-second DispatcherTimer. MainTimerTick advances the count, sets the normal, warning and
 * overtime flags and Progress, queues sounds, and may close the overlay or pull it back into view.
 * ResetWindowPosition slides the overlay between Hidden and Welt using the slide show rectangle
 * captured at startup. Ending the show closes the view, and FinalizeViewModel then exits the show
 * and can pop up a summary of used time and overtime.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using garriTra.Helpers.WindowHelper;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Models.Plugin;
using garriTra.Plugins.CountDown.Models;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Presenters;
using garriTra.Themes.Extensions.Mvx.Views;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Vanara.PInvoke;

namespace garriTra.Plugins.CountDown.ViewModels
{
    public class CountDownViewModel : MetroFuncDialogModel
    {
        private readonly ILogger _logger;
        private readonly IAddin _context;
        private readonly SoundManager _soundManager;

        #region Commands

        private IMvxCommand _closeCommand;

        #endregion

        #region Settings

        /// <summary>
        /// Total allowed time in seconds, reloaded from user settings by LoadCounter on startup and
        /// on reset.
        /// </summary>
        private long _settingTotalSeconds;
        private bool _autoCounting;
        private bool _hideInEditMode;
        private bool _showSummary;

        private bool _exitOnOvertime;
        private bool _remindOnOvertime;
        private int _overtimeReminderInterval;

        #endregion

        #region Timer

        public TimeValue CurrentTime => _currentTime;

        public double Progress
        {
            get => _progress;
            set => SetProperty(ref _progress, value);
        }

        private IMvxCommand _playOrPauseCommand;
        /// <summary>
        /// Counting mode decides the meaning: remaining seconds when counting down (negative once
        /// over time), elapsed seconds when counting up.
        /// </summary>
        private long _currentTimeSeconds;

        public bool IsOvertime
        {
            get => _isOvertime;
            set => SetProperty(ref _isOvertime, value);
        }

        public bool IsWarning
        {
            get => _isWarning;
            set => SetProperty(ref _isWarning, value);
        }

        public bool IsNormal
        {
            get => _isNormal;
            set => SetProperty(ref _isNormal, value);
        }

        public bool IsPaused
        {
            get => _isPaused;
            // The timer is started or stopped only when the value actually changes.
            set
            {
                if (!SetProperty(ref _isPaused, value)) return;
                if (value) _timer?.Stop();
                else _timer?.Start();
            }
        }

        public IMvxCommand PlayOrPauseCommand => _playOrPauseCommand ??= new MvxCommand(OnPlayOrPause);
        private IMvxCommand _resetCommand;

        public IMvxCommand ResetCommand => _resetCommand ??= new MvxCommand(OnReset);

        public IMvxCommand CloseCommand => _closeCommand ??= new MvxCommand(OnClose);

        private double _progress;
        private bool _isOvertime;
        private bool _isWarning;
        private bool _isNormal;
        private bool _isPaused;
        /// <summary>
        /// Remaining seconds at which the warning fires, capped by LoadCounter to one less than the
        /// total.
        /// </summary>
        private long _warningRemainingSeconds;
        private SlideShowWindow _slideShowWindow;
        /// <summary>
        /// Slide show window rectangle read once at startup; all later positioning is computed from
        /// it, not from the live window.
        /// </summary>
        private RECT _ssWinPos;
        private DispatcherTimer _timer;
        private readonly TimeValue _currentTime;

        #endregion

        #region Logic

        private MetroMvxWindow? _view;
        /// <summary>
        /// Pixel offset used both to place the overlay at the slide show's left edge and as the
        /// tolerance for dragging it upward.
        /// </summary>
        private const int TitleBarHeight = 8;
        private int _margin = 50;
        private int _radio = 200;
        private WindowPosition _windowPosition;
        /// <summary>
        /// Set while ResetWindowPosition moves the window, so the LocationChanged handler ignores
        /// moves the code makes itself.
        /// </summary>
        private bool _fullscreenResize;

        public CountDownViewModel(ILogger logger, IAddin addin, SoundManager soundManager)
        {
            _ssWinPos = new RECT();
            _logger = logger;
            _context = addin;
            _soundManager = soundManager;
            _currentTimeSeconds = 0;
            _currentTime = new TimeValue(0);
        }

        #region Lifetimes

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            _view = Mvx.IoCProvider.Resolve<IMetroMvxWpfViewPresenter>().GetHWndWindow(this)?.View as MetroMvxWindow;
            if (_view is null) return;
            // The view stays hidden until the slide show has started and the position is computed.
            _view.Hide();

            var presentation = ActivePresentation;
            if (presentation is null) return;
            try
            {
                presentation.SlideShowSettings.Run();
            }
            catch (Exception e)
            {
                // If the show cannot start, the dialog closes itself before the exception is
                // raised again.
                await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
                throw e;
            }

            _slideShowWindow = presentation.SlideShowWindow;
            if (_slideShowWindow is null) return;

            var documentWindow = ActiveWindow;
            var slide = documentWindow?.View.Slide as Slide;
            if (slide is not null)
            {
                var slideIndex = slide.SlideIndex;
                // Jumps the running show to the slide open in the editor, so the show starts where
                // the user is.
                _slideShowWindow.View.GotoSlide(slideIndex, MsoTriState.msoTrue);
            }

            LoadCounter();

            #region Hooks

            // Removing the handler before adding it keeps a repeated initialize from subscribing
            // twice; the same pattern is used for the view events below.
            _context.Application.SlideShowEnd -= ActiveObjectOnActiveSlideshowChanged;
            _context.Application.SlideShowEnd += ActiveObjectOnActiveSlideshowChanged;

            #endregion

            _view.Top = _slideShowWindow.Top + 30f;
            _view.Left = -8d;
            _view.SetWindowOwner(IntPtr.Zero);
            _view.MouseLeftButtonDown -= ViewOnMouseButtonDown;
            _view.MouseLeftButtonDown += ViewOnMouseButtonDown;
            _view.MouseLeave -= OnMouseLeave;
            _view.MouseLeave += OnMouseLeave;
            _view.MouseEnter -= OnMouseEnter;
            _view.MouseEnter += OnMouseEnter;
            _view.LocationChanged -= OnSlideShowResized;
            _view.LocationChanged += OnSlideShowResized;
            _view.Show();

            // After the first Show the real window size is known; _margin takes its width and
            // _radio its height, and both feed every later SetWindowPos call.
            if (User32.GetWindowRect(new WindowInteropHelper(_view).Handle, out var viewRect))
            {
                _margin = viewRect.Width;
                _radio = viewRect.Height;
            }

            if (User32.GetWindowRect(new IntPtr(_slideShowWindow.HWND), out _ssWinPos))
            {
                Helpers.WindowHelper.SetWindowPos(new WindowInteropHelper(_view).Handle,
                    _ssWinPos.Y + 30,
                    _ssWinPos.X - TitleBarHeight,
                    _radio,
                    _margin,
                    true);
            }

            // Fire-and-forget: after three seconds the overlay slides to Hidden unless warning or
            // overtime already holds.
            _ = Task.Run(WaitCloseFullscreen).ConfigureAwait(false);
            IsNormal = true;

            // The timer is created last, so ticks only begin once the counter and the window are
            // set up.
            _timer = new DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(1)
            };
            _timer.Tick += MainTimerTick;
            _timer.Start();
        }

        public override async Task FinalizeViewModel()
        {
            // Returns when initialization never obtained a view.
            if (_view is null) return;

            _timer?.Stop();
            _soundManager.Stop();
            _context.Application.SlideShowEnd -= ActiveObjectOnActiveSlideshowChanged;
            _view.MouseLeftButtonDown -= ViewOnMouseButtonDown;
            _view.MouseLeave -= OnMouseLeave;
            try
            {
                // Errors are swallowed because the show may already have ended, for example when
                // closing was triggered by SlideShowEnd.
                _slideShowWindow?.View.Exit();
            }
            catch (Exception)
            {
            }

            try
            {
                // Used time is total minus remaining when counting down, or the elapsed count when
                // counting up.
                var usedTime = _autoCounting
                    ? new TimeValue(_settingTotalSeconds - _currentTimeSeconds)
                    : CurrentTime;
                var message = new StringBuilder();
                message.AppendFormat("用时：{0}时 {1}分 {2}秒\n", usedTime.Hours, usedTime.Minutes, usedTime.Seconds);
                if (IsOvertime)
                {
                    // Overtime is the negative remaining count (down) or total minus elapsed (up);
                    // Math.Abs turns both into positive parts, e.g. total 300 and elapsed 330
                    // gives -30, shown as 30 seconds.
                    var overtime = _autoCounting
                        ? CurrentTime
                        : new TimeValue(_settingTotalSeconds - _currentTimeSeconds);
                    message.AppendFormat("超时：{0}时 {1}分 {2}秒",
                        Math.Abs(overtime.Hours),
                        Math.Abs(overtime.Minutes),
                        Math.Abs(overtime.Seconds));
                }
                else
                {
                    message.Append("未超时");
                }

                // The message is always built, but it is shown only when the summary popup setting
                // is on.
                if (_showSummary)
                {
                    await this.ShowMessageAsyncEx("报时", message.ToString(),
                        MessageDialogStyle.Affirmative, null);
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, $"{nameof(FinalizeViewModel)} Failed.", Array.Empty<object>());
            }

            await base.FinalizeViewModel();
        }

        #endregion

        #region Events

        private void ActiveObjectOnActiveSlideshowChanged(Presentation pres)
        {
            // Invoke runs the close on the view's dispatcher thread; closing the view leads to
            // FinalizeViewModel.
            _view?.Dispatcher.Invoke(() => { _view?.Close(); });
        }

        #endregion

        #endregion

        #region Commands

        private void OnPlayOrPause()
        {
            IsPaused = !IsPaused;
        }

        private void OnReset()
        {
            IsWarning = false;
            IsOvertime = false;
            // Resetting leaves the timer paused, so the user has to press play again after the
            // counter reloads.
            IsPaused = true;
            IsNormal = true;
            Progress = 0;
            LoadCounter();
        }

        private void OnClose()
        {
            _view?.Close();
        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // When hiding is on, mouse enter and leave do not move the overlay.
            if (_hideInEditMode) return;
            if (_windowPosition == WindowPosition.Hidden)
            {
                ResetWindowPosition(WindowPosition.Welt);
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (_hideInEditMode) return;
            // The overlay only slides away from Welt while neither warning nor overtime holds, so
            // an alert stays visible.
            if (_windowPosition == WindowPosition.Welt
                && IsWarning is false
                && IsOvertime is false)
            {
                ResetWindowPosition(WindowPosition.Hidden);
            }
        }

        private void ViewOnMouseButtonDown(object sender, MouseButtonEventArgs e)
        {
            var window = Window.GetWindow(_view);
            window?.DragMove();
        }

        #endregion

        #region Handlers

        private void OnSlideShowResized(object sender, EventArgs e)
        {
            if (_view is null || _fullscreenResize) return;
            if (_slideShowWindow is null) return;
            RECT viewPos;
            User32.GetWindowRect(
                new WindowInteropHelper(_view).Handle,
                out viewPos);
            // Positive means the view's top is below the slide show's top; at startup it sits 30
            // pixels lower.
            var height = viewPos.top - _ssWinPos.top;
            if (height > 0)
            {
                // Dragged downward: Manual only records the state and does not move the window, so
                // mouse enter and leave stop toggling it.
                ResetWindowPosition(WindowPosition.Manual);
                return;
            }

            // Moves up to TitleBarHeight above the slide show's top are tolerated; anything higher
            // hides the overlay.
            if (height >= -TitleBarHeight) return;

            ResetWindowPosition(WindowPosition.Hidden);
        }

        #endregion

        #region Methods

        private void ResetWindowPosition(WindowPosition windowPosition)
        {
            _view?.Dispatcher.Invoke(() =>
            {
                if (_view is null) return;
                // A zero height means the slide show rectangle was never read, so the window is
                // not moved.
                if (_ssWinPos.Height == 0) return;
                _windowPosition = windowPosition;
                _fullscreenResize = true;
                if (windowPosition == WindowPosition.Hidden)
                {
                    // Hidden shifts the left coordinate by the view width minus 16 instead of by
                    // 8; with X = 0 and width 200 that is -184 versus -8 for Welt.
                    Helpers.WindowHelper.SetWindowPos(new WindowInteropHelper(_view).Handle,
                        _ssWinPos.Y + 30,
                        (int) (_ssWinPos.X - _margin + 16d),
                        _radio,
                        _margin,
                        true);
                }

                if (windowPosition == WindowPosition.Welt)
                {
                    Helpers.WindowHelper.SetWindowPos(new WindowInteropHelper(_view).Handle,
                        _ssWinPos.Y + 30,
                        _ssWinPos.X - TitleBarHeight,
                        _radio,
                        _margin,
                        true);
                }

                _fullscreenResize = false;
            }, true);
        }


        private void WarningSound(object o)
        {
            _soundManager.Play<WarningSounds?>(null);
        }

        private void OvertimeSound(object o)
        {
            _soundManager.Play<OvertimeSounds?>(null);
        }

        private void TotalTimeReached(object o)
        {
            _soundManager.Play<TotalSounds?>(null);
        }

        private async Task WaitCloseFullscreen()
        {
            await Task.Delay(3000);
            if (_hideInEditMode) return;
            if (!_isWarning && !IsOvertime)
            {
                ResetWindowPosition(WindowPosition.Hidden);
            }
        }

        private void LoadCounter()
        {
            var userSettings = UserSettings.Get();
            _settingTotalSeconds = userSettings.TotalTime;
            // Keeps the warning inside the total: total 60 and warning 120 give 59, so a countdown
            // warns on its first tick.
            _warningRemainingSeconds = Math.Min(userSettings.WarningTime, userSettings.TotalTime - 1L);
            _remindOnOvertime = userSettings.OvertimeMode == OvertimeMode.Remind;
            _autoCounting = userSettings.IsCountDown;
            _showSummary = userSettings.IsSummaryPopup;
            _exitOnOvertime = userSettings.OvertimeMode == OvertimeMode.Exit;
            _hideInEditMode = !userSettings.IsAlwaysShowWindow;
            _overtimeReminderInterval = userSettings.OvertimeRemindInterval;
            // A countdown starts from the total and counts down; a count-up starts from zero.
            _currentTimeSeconds = _autoCounting ? _settingTotalSeconds : 0;
            CurrentTime.Value = _currentTimeSeconds;
        }

        private void MainTimerTick(object sender, EventArgs e)
        {
            long current;
            long total;
            // In both branches current ends up as remaining seconds and total as elapsed seconds;
            // with 300 seconds, the first tick gives current 299 and total 1 either way.
            if (_autoCounting)
            {
                _currentTimeSeconds--;
                IsOvertime = _currentTimeSeconds < 0;
                current = _currentTimeSeconds;
                total = _settingTotalSeconds - _currentTimeSeconds;
            }
            else
            {
                _currentTimeSeconds++;
                IsOvertime = _currentTimeSeconds > _settingTotalSeconds;
                total = _currentTimeSeconds;
                current = _settingTotalSeconds - _currentTimeSeconds;
            }

            CurrentTime.Value = _currentTimeSeconds;
            if (_isOvertime)
            {
                // Overtime seconds are the negative count (down) or the excess over the total
                // (up); the sound plays each time they reach a multiple of the interval, e.g. -60
                // or 60 with an interval of 60.
                if (((_autoCounting ? _currentTimeSeconds : _currentTimeSeconds - _settingTotalSeconds) %
                     _overtimeReminderInterval) == 0)
                {
                    ThreadPool.QueueUserWorkItem(OvertimeSound);
                }

                IsWarning = false;
            }

            if (_isOvertime && _exitOnOvertime)
            {
                CloseCommand.Execute();
            }

            // Elapsed fraction of the total; it rises above 1 in overtime, e.g. 330 / 300 = 1.1.
            Progress = total * 1d / _settingTotalSeconds;
            if (current == _warningRemainingSeconds)
            {
                IsWarning = true;
                IsNormal = false;
                ThreadPool.QueueUserWorkItem(WarningSound);
            }

            // Three seconds before the total runs out, the total-time sound is queued.
            if (current == 3)
            {
                ThreadPool.QueueUserWorkItem(TotalTimeReached);
            }

            // The overlay is pulled back to Welt only within the warning window, when the overtime
            // mode is Remind and warning or overtime is set.
            if (current > _warningRemainingSeconds || !_remindOnOvertime || (!_isOvertime && !IsWarning)) return;
            if (_windowPosition != WindowPosition.Welt)
            {
                ResetWindowPosition(WindowPosition.Welt);
            }
        }

        #endregion
    }
}
