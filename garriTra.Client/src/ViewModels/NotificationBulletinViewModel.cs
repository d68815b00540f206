/*
 * Shows a notification as a window pinned to the bottom-right of a screen's working area, and
 * reports what the user does with it. Initialization locates the view's window, hooks its size,
 * click and closing events, positions it and reports a Notice. A click on the window runs the
 * body's action, while the command runs the button's action; each then reports its kind and closes
 * the window. Closing stops repositioning and reports a Pause, and the shared _withdrawaled flag
 * limits how many of these reports reach the client.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.Web;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Presenters;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using Screen = System.Windows.Forms.Screen;

namespace garriTra.Client.ViewModels
{
    public class NotificationBulletinViewModel : MetroDialogModel
    {
        private readonly Web.Client _client;
        private readonly int _notificationId;

        private NotificationBulletinData m_body;
        private IMvxCommand m_handleActionCommand;
        private bool _closing;
        /// <summary>
        /// Once true, TrackActionAsync sends nothing more for this notification.
        /// </summary>
        private bool _withdrawaled;
        private Window _window;

        public NotificationBulletinViewModel(int notificationId, NotificationBulletinData body)
        {
            m_body = body;
            _notificationId = notificationId;
            _client = (Web.Client)Mvx.IoCProvider.Resolve<IClient>();
        }

        public NotificationBulletinData Body
        {
            get => m_body;
            set => SetProperty(ref m_body, value);
        }

        #region Command

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand HandleActionCommand => m_handleActionCommand ?? (m_handleActionCommand = new MvxAsyncCommand(HandleActionCommandExecute));

        #endregion

        #region Event

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            Header = Body.Header;
            _window = Mvx.IoCProvider.Resolve<Theme.Extensions.Mvx.Presenters.IMetroMvxWpfViewPresenter>().GetHWndWindow(this)?.View;
            if (_window != null)
            {
                _window.Tag = _notificationId;
                // Removing each handler before adding it leaves one subscription even if
                // initialization runs more than once.
                _window.Closing -= MetroDialogClosing;
                _window.Closing += MetroDialogClosing;
                _window.SizeChanged -= SizeChanged;
                _window.SizeChanged += SizeChanged;
                _window.MouseLeftButtonDown -= MouseLeftButtonDown;
                _window.MouseLeftButtonDown += MouseLeftButtonDown;
            }

            SetWindowLocation();
            await TrackActionAsync(TrackActionKind.Notice);
        }

        private void SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (_closing)
            {
                return;
            }

            SetWindowLocation();
        }

        private void SetWindowLocation()
        {
            // With one screen the first is used; with two or more, the last screen that is not
            // primary is used.
            var area = Screen.AllScreens.Length < 2 ? Screen.AllScreens.First().WorkingArea : Screen.AllScreens.Last(screen => !screen.Primary).WorkingArea;

            if (_window != null && Body != null)
            {
                // For example, a working area whose right edge is 1920 and bottom is 1040, with a
                // 300 by 100 window, gives Left 1620 and Top 940.
                _window.Left = area.Right - _window.ActualWidth;
                _window.Top = area.Bottom - _window.ActualHeight;
            }
        }

        private async void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            await _client.HandleAction(Body.Action);
            await TrackActionAsync(TrackActionKind.Click);
            _window.Close();
        }

        private async Task HandleActionCommandExecute()
        {
            await _client.HandleAction(Body.Button.Action);
            await TrackActionAsync(TrackActionKind.Mechanism);
            _window.Close();
        }

        private async void MetroDialogClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Set first so that size changes during closing no longer move the window.
            _closing = true;
            await TrackActionAsync(TrackActionKind.Pause);
        }

        #endregion

        /// <summary>
        /// Suppresses every later tracking call from this instance.
        /// </summary>
        public void Withdrawal()
        {
            _withdrawaled = true;
        }

        private async Task TrackActionAsync(TrackActionKind kind)
        {
            try
            {
                if (_withdrawaled)
                {
                    return;
                }

                await _client.TrackNotification(_notificationId, kind);
                // A Notice leaves tracking open, but any other kind closes it, so after a Click or
                // Mechanism the Pause from closing is skipped. If the call throws, the flag keeps
                // its old value.
                _withdrawaled = kind != TrackActionKind.Notice;
            }
            catch (Exception ex)
            {
                // Failures are logged rather than rethrown, so tracking never interrupts the
                // action or the close.
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(new AggregateException(ex), "fail to track notification");
            }
        }
    }
}
