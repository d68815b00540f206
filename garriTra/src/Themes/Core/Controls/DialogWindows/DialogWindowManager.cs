/*
 * Shows input, message, busy-indicator and toast UI for a host element, doing all UI work on a
 * dispatcher resolved from the MvvmCross IoC container. Input and message dialogs are separate
 * windows: each is built, given font sizes and resources from MetroDialogSettings, attached to the
 * host, shown, and closed after a button press, and the returned task yields the pressed result.
 * Busy indicators and toasts are instead added as children of a Grid found by name in the host's
 * visual tree. A busy indicator stays until its controller's close delegate removes it again
 * through the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Themes.Core.Controls.DialogWindows
{
    public static class DialogWindowManager
    {
        /// <summary>
        /// Name of the Grid searched for in the host's visual tree. Busy indicators and toasts are
        /// only shown if the host contains it.
        /// </summary>
        public const string DialogContainerName = "PART_MetroActiveDialogContainer";

        public static Task<string> ShowInputWindowAsync(this DependencyObject window, string title, string message, MetroDialogSettings settings = null)
        {
            var dispatcher = MvvmCross.Mvx.IoCProvider.Resolve<Dispatcher>();

            // Invoke runs the lambda synchronously on the dispatcher thread and hands back the
            // Task it builds, so the method returns as soon as the dialog is set up, not when it
            // closes.
            return dispatcher.Invoke(new Func<Task<string>>(() =>
            {
                if (settings == null)
                {
                    // Without explicit settings, the owner's MetroDialogOptions are used, read here
                    // on the dispatcher since the caller may be on another thread. A host that is
                    // not a MetroWindow gets defaults, so settings is never null after this.
                    settings = (window as MetroWindow)?.MetroDialogOptions ?? new MetroDialogSettings();
                }

                var dialogWindow = new InputDialogWindow(window, settings);
                dialogWindow.Title = title;
                dialogWindow.Message = message;
                dialogWindow.OkButtonText = settings.AffirmativeButtonText;

                // Caller settings are applied before SetDialogSettings, which merges the host's
                // resources and then calls HandleThemeChange and InitializeDialog last, after
                // fonts and resources from both sources are in place.
                UpdateDialogSettings(settings, dialogWindow);
                SetDialogSettings(window, dialogWindow);

                // Chain: after ShowAsync, wait for a button press, then run OnClose and
                // CloseAsync, and only then complete with the press result. The inner ContinueWith
                // yields a task of a task of the result task, so it needs one Unwrap; the outer
                // needs two more to reach Task<string>. A fault in the button-press task surfaces
                // through these unwraps.
                return dialogWindow.ShowAsync().ContinueWith(_ =>
                    dialogWindow.WaitForButtonPressAsync().ContinueWith(result =>
                    {
                        dialogWindow.OnClose();
                        // CloseAsync is started on the dispatcher, and the continuation waits for
                        // it before passing on the button-press task.
                        return dispatcher.Invoke(new Func<Task>(dialogWindow.CloseAsync)).ContinueWith(__ => result);
                    }).Unwrap()).Unwrap().Unwrap();
            }));
        }

        /// <summary>
        /// Same show, wait, close flow as ShowInputWindowAsync, but the result is the nullable
        /// MessageDialogResult of the pressed button.
        /// </summary>
        public static Task<MessageDialogResult?> ShowMessageWindowAsync(this DependencyObject window, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            var dispatcher = MvvmCross.Mvx.IoCProvider.Resolve<Dispatcher>();
            return dispatcher.Invoke(new Func<Task<MessageDialogResult?>>(() =>
            {
                if (settings == null)
                {
                    settings = (window as MetroWindow)?.MetroDialogOptions ?? new MetroDialogSettings();
                }

                var dialogWindow = new MessageDialogWindow(window, settings);
                dialogWindow.Title = title;
                dialogWindow.Message = message;
                dialogWindow.DialogStyle = style;

                UpdateDialogSettings(settings, dialogWindow);
                SetDialogSettings(window, dialogWindow);

                return dialogWindow.ShowAsync().ContinueWith(_ =>
                    dialogWindow.WaitForButtonPressAsync().ContinueWith(result =>
                    {
                        dialogWindow.OnClose();
                        return dispatcher.Invoke(new Func<Task>(dialogWindow.CloseAsync)).ContinueWith(__ => result);
                    }).Unwrap()).Unwrap().Unwrap();
            }));
        }

        /// <summary>
        /// The returned task is already complete once the indicator is added; it does not wait for
        /// the indicator to go away.
        /// </summary>
        public static Task<BusyIndicatorDialogController> ShowBusyIndicatorAsync(this DependencyObject window, string title, string message, bool isCancelable = false, MetroDialogSettings settings = null)
        {
            var dispatcher = MvvmCross.Mvx.IoCProvider.Resolve<Dispatcher>();
            return dispatcher.Invoke(new Func<Task<BusyIndicatorDialogController>>(() =>
            {
                if (settings == null)
                {
                    settings = (window as MetroWindow)?.MetroDialogOptions ?? new MetroDialogSettings();
                }

                // The container is looked up once, on the dispatcher, since the host's visual tree
                // may only be walked there. If the host has no element with this name, the
                // indicator is never shown, yet a controller is still returned.
                var dialogWindowContainer = TreeHelper.FindChild<Grid>(window, DialogContainerName);
                var busyIndicator = new BusyIndicator();
                busyIndicator.Title = title;
                busyIndicator.Message = message;
                busyIndicator.IsCancelable = isCancelable;

                // Later children of a Grid are drawn above earlier ones, so the indicator covers
                // content already in the container.
                dialogWindowContainer?.Children.Add(busyIndicator);

                // The close delegate removes the indicator synchronously on the dispatcher, so by
                // the time it returns its completed task the removal is done.
                return Task.FromResult(new BusyIndicatorDialogController(busyIndicator, settings, () =>
                {
                    dispatcher.Invoke(() =>
                    {
                        dialogWindowContainer?.Children.Remove(busyIndicator);
                    });
                    return Task.CompletedTask;
                }));
            }));
        }

        /// <summary>
        /// Only one toast is kept: any ToastContent already in the container is removed before the
        /// new one is added. The task completes once the toast is added.
        /// </summary>
        public static async Task ShowToastAsync(this DependencyObject window, object content, int duration)
        {
            var dispatcher = MvvmCross.Mvx.IoCProvider.Resolve<Dispatcher>();

            await dispatcher.Invoke(new Func<Task>(() =>
            {
                var dialogWindowContainer = TreeHelper.FindChild<Grid>(window, DialogContainerName);
                // ToList copies the toasts so the loop can remove them from Children without
                // changing the collection it enumerates. With no container the list is empty and
                // nothing is shown.
                var toasts = dialogWindowContainer?.Children.OfType<ToastContent>().ToList() ?? new List<ToastContent>();

                foreach (var toast in toasts)
                {
                    dialogWindowContainer?.Children.Remove(toast);
                }

                var newToast = new ToastContent();
                newToast.Content = content;
                newToast.Duration = duration;
                dialogWindowContainer?.Children.Add(newToast);

                return Task.CompletedTask;
            }));
        }

        /// <summary>
        /// NaN font sizes count as unset and leave the dialog's own sizes in place; the custom
        /// dictionary is merged on top of the dialog's resources.
        /// </summary>
        private static void UpdateDialogSettings(MetroDialogSettings settings, BaseDialogWindow dialog)
        {
            if (settings == null)
            {
                return;
            }

            if (!double.IsNaN(settings.DialogTitleFontSize))
            {
                dialog.DialogTitleFontSize = settings.DialogTitleFontSize;
            }

            if (!double.IsNaN(settings.DialogMessageFontSize))
            {
                dialog.DialogMessageFontSize = settings.DialogMessageFontSize;
            }

            if (!double.IsNaN(settings.DialogButtonFontSize))
            {
                dialog.DialogButtonFontSize = settings.DialogButtonFontSize;
            }

            if (settings.CustomResourceDictionary != null)
            {
                dialog.Resources.MergedDictionaries.Add(settings.CustomResourceDictionary);
            }
        }

        /// <summary>
        /// A Window host becomes the owner, and its merged dictionaries are shared so the dialog
        /// picks up the same styles. Any other host gives an unowned dialog, which is centred on
        /// screen and kept topmost instead.
        /// </summary>
        private static void SetDialogSettings(DependencyObject host, BaseDialogWindow dialog)
        {
            dialog.HasCloseButton = true;
            dialog.ResizeMode = ResizeMode.NoResize;
            dialog.ShowBackground = false;
            dialog.ShowInTaskbar = false;

            if (host is Window w)
            {
                dialog.Owner = w;
                dialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                foreach (var d in w.Resources.MergedDictionaries)
                {
                    dialog.Resources.MergedDictionaries.Add(d);
                }
            }
            else
            {
                dialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dialog.Topmost = true;
            }

            dialog.HandleThemeChange();
            dialog.InitializeDialog();
        }
    }
}
