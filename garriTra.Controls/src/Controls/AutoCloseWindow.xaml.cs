/*
 * Shows a pop-up window in the bottom-right corner of the work area that closes itself once the
 * mouse has stopped moving over it for a while. Loading places the window and starts a background
 * timer. Each tick shortens a shared countdown, and mouse movement refills it.
 */
using System.Timers;
using System.Windows;
using Screen = System.Windows.Forms.Screen;
using System.Windows.Input;
using MahApps.Metro.Controls;
using GalaSoft.MvvmLight.Threading;

namespace garriTra.Controls.Controls
{
    /// <summary>
    /// AutoCloseWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AutoCloseWindow : MahApps.Metro.Controls.MetroWindow
    {
        private const double DefaultWindowMargin = 10;
        private const double DefaultCloseDelay = 5000;
        private const double CountDownDelay = 100;

        private double _closeDelay = DefaultCloseDelay;

        public AutoCloseWindow()
        {
            InitializeComponent();

            Loaded += AutoCloseWindow_Loaded;
            PreviewMouseMove += AutoCloseWindow_PreviewMouseMove;
        }

        private void AutoCloseWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // 设置窗口的位置为屏幕的右下角
            Left = SystemParameters.WorkArea.Width - ActualWidth - DefaultWindowMargin;
            Top = SystemParameters.WorkArea.Height - ActualHeight - DefaultWindowMargin;

            // 开始倒数
            var timer = new Timer {Interval = CountDownDelay};
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Counts down in 100 ms steps. From 5000 it takes 50 ticks to reach 0, which fails the
            // > 0 test and closes the window about 5 seconds after load or after the last mouse
            // move.
            if ((_closeDelay -= CountDownDelay) > 0) return;
            if (sender is Timer)
            {
                ((Timer) sender).Stop();
                ((Timer) sender).Elapsed -= Timer_Elapsed;
            }
            // Timer ticks arrive off the UI thread, so Close is sent to the UI dispatcher.
            DispatcherHelper.CheckBeginInvokeOnUI(Close);
        }

        private void AutoCloseWindow_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            _closeDelay = DefaultCloseDelay;
        }
    }
}
