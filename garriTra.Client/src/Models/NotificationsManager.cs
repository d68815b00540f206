/*
 * Polls a web client for notifications every ten minutes and keeps received bulletins in a
 * dictionary keyed by notification id. Each item in a poll is routed by its event kind. A
 * bulletin's data is deserialized and queued. A withdrawal either closes the bulletin window that
 * shows that id or drops the queued entry. One bulletin window at a time is tracked through
 * bulletinWindow and bulletinViewModel; when it closes, its entry is removed and the next queued
 * bulletin is opened through MvvmCross navigation.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Client.ViewModels;
using garriTra.Models.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using JetBrains.Annotations;
using MvvmCross;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using System.Windows;
using MvvmCross.Base;

namespace garriTra.Client.Models
{
    internal class NotificationsManager
    {
        private readonly System.Timers.Timer timer;

        private Window bulletinWindow;
        private readonly Web.Client web;

        [CanBeNull] 
        private NotificationBulletinViewModel bulletinViewModel;

        private readonly ConcurrentDictionary<int, NotificationBulletinData>
            bulletins;

        public NotificationsManager(Web.Client client)
        {
            // 1000 * 60 * 10 ms = 600,000 ms, so one poll every ten minutes; System.Timers.Timer
            // raises Elapsed on a thread-pool thread, not the UI thread.
            timer = new System.Timers.Timer(1000 * 60 * 10);
            web = client;
            bulletins = new ConcurrentDictionary<int, NotificationBulletinData>();
        }

        internal void Start()
        {
            timer.Elapsed += AsyncTimerElapsed;
            timer.Start();
        }

        internal void Stop()
        {
            timer.Stop();
            // Stopping drops every queued bulletin, so a later Start begins with an empty queue;
            // the window references are left as they are.
            bulletins.Clear();
        }

        private async Task FetchNotification()
        {
            var notification = await web.GetNotification();
            await HandleNotification(notification);
        }

        private async Task HandleNotification(NotificationMessage notification)
        {
            // A null message or a null item list is ignored, and event kinds other than the two
            // below are skipped.
            if (notification?.Items != null)
                foreach (var body in notification.Items)
                    switch (body.Event)
                    {
                        case NotificationKind.Bulletin:
                            await RecvBulletin(body);
                            break;
                        case NotificationKind.Withdrawal:
                            await RecvBulletinWithdrawal(body.Id);
                            break;
                    }
        }

        private async Task RecvBulletin(NotificationBody o)
        {
            // A repeated id keeps the data stored first and skips deserializing the new copy.
            if (!bulletins.ContainsKey(o.Id))
            {
                var b = JsonHelper.DeserializeObject<NotificationBulletinData>(
                    o.Data);

                bulletins.TryAdd(o.Id, b);
            }

            // Shown once, in the notification plug-in's pop-up: the fetch (GetNotification) raised
            // the client's BulletinReceived for it.
        }

        private async Task RecvBulletinWithdrawal(int notificationId)
        {
            await
                Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()
                    .ExecuteOnMainThreadAsync(async () =>
                {
                    // This runs on the main thread because it reads and closes a WPF window. The
                    // window's Tag is compared as the shown bulletin's id; on a match the view
                    // model is marked withdrawn and closed, and the Closed handler then removes
                    // the entry.
                    if (bulletinWindow?.Tag is int tag
                        && tag == notificationId)
                    {
                        bulletinViewModel.Withdrawal();

                        await CloseBulletinWindow();
                    }
                    else
                    {
                        bulletins.TryRemove(notificationId, out _);
                    }
                }, true);
        }

        private async Task ShowBulletinWindow()
        {
            // Only one bulletin is shown at a time. On an empty dictionary FirstOrDefault yields a
            // default pair with a null Value, so nothing opens; ConcurrentDictionary gives no
            // ordering, so "first" is whatever its enumeration returns.
            if (bulletinWindow == null || bulletinViewModel == null)
                if (bulletins.FirstOrDefault() is { Value: not null } bulletin)
                {
                    bulletinViewModel =
                        new NotificationBulletinViewModel(bulletin.Key,
                            bulletin.Value);

                    await Mvx.IoCProvider.Resolve<IMvxNavigationService>()
                        .Navigate(bulletinViewModel);

                    bulletinWindow = Mvx.IoCProvider
                        .Resolve<IMetroMvxWpfViewPresenter>()
                        .GetHWndWindow(bulletinViewModel)?.View;

                    if (bulletinWindow != null)
                    {
                        // Removing before adding keeps the handler attached only once, even if
                        // this window already had it.
                        bulletinWindow.Closed -= DidBulletinWindowClosed;
                        bulletinWindow.Closed += DidBulletinWindowClosed;
                    }
                }
        }

        [UsedImplicitly]
        public async Task CloseBulletinWindow()
        {
            // Closing goes through navigation, and the window's Closed event then does the cleanup
            // in DidBulletinWindowClosed.
            if (bulletinViewModel != null)
                await Mvx
                    .IoCProvider
                    .Resolve<IMvxNavigationService>()
                    .Close(bulletinViewModel);
        }

        [UsedImplicitly]
        private async void DidBulletinWindowClosed(object sender, EventArgs e)
        {
            if (bulletinWindow.Tag is int tag)
                bulletins.TryRemove(tag, out _);

            // Both references must be null before ShowBulletinWindow runs, because it opens
            // nothing while either is set; this is what chains queued bulletins one after another.
            bulletinWindow = null;
            bulletinViewModel = null;

            await ShowBulletinWindow();
        }

        private async void AsyncTimerElapsed(object sender,
            System.Timers.ElapsedEventArgs e)
        {
            // Errors are logged here because an exception escaping an async void handler has no
            // caller to catch it.
            try
            {
                await FetchNotification();
            }
            catch (Exception error)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>()
                    .Error(error, "fail to connect notification service");
            }
        }
    }
}
