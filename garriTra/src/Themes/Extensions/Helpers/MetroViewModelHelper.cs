/*
 * Static helpers that let MvvmCross view models drive MahApps Metro dialogs through their dialog
 * host and identity, run work behind a busy indicator with any exception logged, open URLs by
 * scheme, request help with a browser fallback, and add or toggle a Tutorial control inside the
 * view's "dialogHost" grid. The logger, navigation service, Dispatcher and client are resolved
 * from the MvvmCross IoC container at each call. InitializeViewModel and FinalizeViewModel form a
 * pair: the first replaces a disposed CancellationTokenSource and sets IsBusy, and the second
 * clears IsBusy, then cancels and disposes the same source.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Extensions.Logging;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Vanara.PInvoke;
using Flurl;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using garriTra.Models.Client.Session;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Controls;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Presenters;
using static Vanara.PInvoke.User32;

namespace garriTra.Themes.Extensions.Helpers
{
    public static class MetroViewModelHelper
    {
        /// <summary>
        /// Created on first read of OpenUrlCommand and reused after that.
        /// </summary>
        private static IMvxCommand<string> _openUrlCommand;
        private static IMvxCommand<IMvxViewModel> _toggleTutorialCommand;

        /// <summary>
        /// Follows each reflected "Parent" property upward until the current type has none. If a
        /// Parent value is null or not an IMvxViewModel, the loop ends with null, so the result is
        /// either the topmost view model or null.
        /// </summary>
        public static IMvxViewModel GetParent(this IMvxViewModel viewModel)
        {
            PropertyInfo property;
            while ((property = viewModel?.GetType().GetProperty("Parent")) != null)
            {
                viewModel = property.GetValue(viewModel) as IMvxViewModel;
            }

            return viewModel;
        }

        /// <summary>
        /// Creates settings when none are passed. It always overwrites both button texts, so any
        /// caller-supplied text is replaced by "OK" and "Cancel".
        /// </summary>
        private static MetroDialogSettings ValidateSettings(this MetroDialogSettings settings)
        {
            if (settings == null)
            {
                settings = new MetroDialogSettings();
            }
            settings.AffirmativeButtonText = "OK";
            settings.NegativeButtonText = "Cancel";

            return settings;
        }


        public static Task<string> ShowInputAsyncEx(this IMetroDialogModel viewModel, string title, string message, MetroDialogSettings settings = null)
        {
            // The assertion runs only in debug builds. In release builds a missing host fails at
            // the call below.
            Debug.Assert(viewModel.DialogHost != null && viewModel.DialogIdentity != null);
            return viewModel.DialogHost.ShowInputAsync(viewModel.DialogIdentity, title, message, settings.ValidateSettings());
        }

        public static Task<MessageDialogResult?> ShowMessageAsyncEx(this IMetroDialogModel viewModel, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            Debug.Assert(viewModel.DialogHost != null && viewModel.DialogIdentity != null);
            return viewModel.DialogHost.ShowMessageAsync(viewModel.DialogIdentity, title, message, style, settings.ValidateSettings());
        }

        public static Task<BusyIndicatorDialogController> ShowBusyIndicatorAsyncEx(this IMetroDialogModel viewModel, string title = "", string message = "", bool isCancelable = false, MetroDialogSettings settings = null)
        {
            Debug.Assert(viewModel.DialogHost != null && viewModel.DialogIdentity != null);
            return viewModel.DialogHost.ShowBusyIndicatorAsync(viewModel.DialogIdentity, title, message, isCancelable, settings.ValidateSettings());
        }

        public static async Task ShowToastAsyncEx(this IMetroDialogModel viewModel, string message, int duration = 3000)
        {
            Debug.Assert(viewModel.DialogHost != null && viewModel.DialogIdentity != null);
            await viewModel.DialogHost.ShowToastAsync(viewModel.DialogIdentity, message, duration);
        }

        /// <summary>
        /// Any exception from the task is logged with the message and swallowed, so the caller
        /// cannot tell success from failure.
        /// </summary>
        public static async Task Try(this IMetroDialogModel viewModel, Func<Task> task, string message)
        {
            try
            {
                await task.Invoke();
            }
            catch (Exception e)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<ILogger>().LogError(e, message);
            }
        }

        /// <summary>
        /// The busy indicator is bound to the view model's cancellation token. If showing it fails,
        /// including when that source is already disposed, the task never runs and the error is
        /// only logged.
        /// </summary>
        public static async Task Try(this IMetroDialogModel viewModel, Func<BusyIndicatorDialogController, Task> task, string message)
        {
            BusyIndicatorDialogController busyIndicator = null;
            try
            {
                try
                {
                    busyIndicator = await viewModel.ShowBusyIndicatorAsyncEx("", "", false, new MetroDialogSettings
                    {
                        CancellationToken = viewModel.CancellationTokenSource.Token
                    });
                    await task(busyIndicator);
                }
                catch (Exception e)
                {
                    MvvmCross.Mvx.IoCProvider.Resolve<ILogger>().LogError(e, message);
                }
            }
            finally
            {
                if (busyIndicator != null)
                {
                    await busyIndicator.CloseAsync();
                }
            }
        }

        /// <summary>
        /// Acts only on dialog models that are not the foreground model. StartNew runs the work on
        /// the thread pool, and Unwrap makes the awaited task the inner async work rather than the
        /// Task&lt;Task&gt; wrapper.
        /// </summary>
        public static async Task InitializeViewModel(this IMvxViewModel viewModel)
        {
            if (viewModel is IMetroDialogModel dialogHostModel && !dialogHostModel.IsForegroundModel)
            {
                await Task.Factory.StartNew(RunWorkAsync).Unwrap().ConfigureAwait(false);
            }

            async Task RunWorkAsync()
            {
                await dialogHostModel.Try(WaitForDialogCloseAsync, "");
            }

            async Task WaitForDialogCloseAsync()
            {
                // Reading Token throws ObjectDisposedException once FinalizeViewModel has disposed
                // the source, so a fresh source is installed before any dialog needs a token.
                try
                {
                    _ = dialogHostModel.CancellationTokenSource.Token;
                }
                catch (ObjectDisposedException)
                {
                    dialogHostModel.CancellationTokenSource = new CancellationTokenSource();
                }
                // Order matters: the host is created first, then IsBusy is set, then the tutorial
                // is added to the host grid.
                await dialogHostModel.MainDialogHostModelCreated();
                dialogHostModel.IsBusy = true;
                await dialogHostModel.InitializeTutorial();
            }
        }

        /// <summary>
        /// Acts only on the foreground model, the opposite case to InitializeViewModel.
        /// </summary>
        public static async Task FinalizeViewModel(this IMvxViewModel viewModel)
        {
            if (viewModel is IMetroDialogModel dialogHostModel && dialogHostModel.IsForegroundModel)
            {
                await Task.Factory.StartNew(RunProgressAsync).Unwrap().ConfigureAwait(false);
            }

            async Task RunProgressAsync()
            {
                await dialogHostModel.Try(FinishProgressAsync, "");
            }

            async Task FinishProgressAsync()
            {
                await dialogHostModel.MainDialogHostModelClose();
                dialogHostModel.IsBusy = false;
                // The source is cancelled before it is disposed, so pending dialogs observe
                // cancellation. The disposal is what InitializeViewModel later detects.
                dialogHostModel.CancellationTokenSource.Cancel(false);
                dialogHostModel.CancellationTokenSource.Dispose();
            }
        }
        /// <summary>
        /// Returns true only when okAction is given and the user accepted, or the dialog had no
        /// cancel button. For example, clicking OK with a null okAction returns false.
        /// </summary>
        public static async Task<bool> ShowDialog(string title, string message, string okContent, string cancelContent = "", Func<Task> okAction = null, bool isModal = true)
        {
            var activeWindow = GetActiveWindow();
            MetroWindow window = null;
            // GetActiveWindow gives the Win32 active window of the calling thread. For modal
            // dialogs, the visible MetroWindow with that handle is preferred.
            if (isModal)
            {
                window = Application.Current.Windows.OfType<MetroWindow>()
                    .Where(x => x.Visibility == Visibility.Visible)
                    .ToList()
                    .FirstOrDefault(x => new WindowInteropHelper(x).Handle == (IntPtr)activeWindow);
            }
            // Falls back to the first visible MetroWindow. If no MetroWindow is visible, the
            // method returns false without showing anything.
            window ??= Application.Current.Windows.OfType<MetroWindow>().FirstOrDefault(x => x.Visibility == Visibility.Visible);
            if (window is null)
            {
                return false;
            }

            // A null or empty cancel text means a single-button dialog, for example cancelContent
            // "" gives Affirmative.
            var style = cancelContent is null or { Length: 0 } ? MessageDialogStyle.Affirmative : MessageDialogStyle.AffirmativeAndNegative;
            var result = await window.ShowMessageAsync(title, message, style, new MetroDialogSettings
            {
                AffirmativeButtonText = okContent,
                NegativeButtonText = cancelContent
            });

            // With a single button the result is not checked, so okAction runs however the dialog
            // was closed.
            if (style == MessageDialogStyle.Affirmative || result == MessageDialogResult.Affirmative)
            {
                if (okAction is not null)
                {
                    await okAction();
                    return true;
                }
            }
            return false;
        }


        public static IMvxCommand<string> OpenUrlCommand => _openUrlCommand ??= new MvxAsyncCommand<string>(OpenUrl);

        /// <summary>
        /// Accepts only absolute URIs and dispatches on scheme; a relative or malformed string is
        /// only logged as a warning.
        /// </summary>
        public static async Task OpenUrl(string url)
        {
            var logger = MvvmCross.Mvx.IoCProvider.Resolve<ILogger>();
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                logger.LogWarning("OpenUrl: url is not valid: " + url);
                return;
            }

            // For http: / https:
            if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                    return;
                }
                catch (Win32Exception)
                {
                    Console.Error.WriteLine(url);
                    return;
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Open url failed: " + url);
                    return;
                }
            }

            // For mailto:
            if (uri.Scheme == Uri.UriSchemeMailto)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                    return;
                }
                catch (Exception e)
                {
                    logger.LogError(e, "Start failed: " + url);
                    return;
                }
            }

            // Store URIs are passed to the MvvmCross navigation service instead of being started
            // as a process.
            if (uri.Scheme == "ms-windows-store")
            {
                await MvvmCross.Mvx.IoCProvider.Resolve<IMvxNavigationService>().Navigate(uri);
                return;
            }
            // Any other scheme is only logged and not opened.
            logger.LogWarning($"OpenUrl: not supported open by scheme '{uri.Scheme}', url: {url}");
        }

        /// <summary>
        /// The source defaults to the app domain's friendly name, and the culture is lower-cased,
        /// for example "en-US" becomes "en-us". Any failure of the client request, including an
        /// unregistered IClient, falls back to opening the help page in a browser with id, source
        /// and culture as query parameters.
        /// </summary>
        public static async Task GetHelp(string id, string source = null)
        {
            if (source is null)
            {
                source = AppDomain.CurrentDomain.FriendlyName;
            }
            var culture = CultureInfo.CurrentUICulture.Name.ToLower();
            var requestArgs = new { id, source, culture };
            try
            {
                await SendRequestAsync();
            }
            catch (Exception)
            {
                await PostJsonAsync();
            }

            async Task SendRequestAsync()
            {
                if (!MvvmCross.Mvx.IoCProvider.TryResolve(out IClient client))
                {
                    throw new NullReferenceException("IClient is not registered.");
                }
                await client.Request<Response<object>>(HttpMethod.Get, "help", requestArgs, default(CancellationToken));
            }

            async Task PostJsonAsync()
            {
                // NullValueHandling.NameOnly keeps a null argument as a bare parameter name
                // instead of dropping it.
                await OpenUrl("https://help.example".AppendPathSegment("help", false).SetQueryParams(requestArgs, NullValueHandling.NameOnly).ToString());
            }
        }

        public static IMvxCommand<IMvxViewModel> ToggleTutorialCommand => _toggleTutorialCommand ??= new MvxAsyncCommand<IMvxViewModel>(ExecuteToggleTutorial);

        /// <summary>
        /// Builds the id from the runtime type name, for example MainViewModel gives
        /// "MainViewModelId".
        /// </summary>
        public static string GetId(this IMvxViewModel viewModel)
        {
            return string.Concat(viewModel.GetType().Name, "Id");
        }

        static async Task ExecuteToggleTutorial(IMvxViewModel viewModel)
        {
            await viewModel.ToggleTutorial();
        }

        static public async Task ToggleTutorial(this IMvxViewModel viewModel)
        {
            // Dispatcher.Invoke returns the Task from the async delegate, and awaiting it waits
            // for the whole UI update, not just its start.
            await MvvmCross.Mvx.IoCProvider.Resolve<Dispatcher>().Invoke(UpdateTutorialUiAsync);

            async Task UpdateTutorialUiAsync()
            {
                var grid = await GetGrid(viewModel);
                if (grid is null)
                {
                    return;
                }
                // Acts on the Tutorial that InitializeTutorial adds to the dialog host grid.
                grid.FindChild<Tutorial>(null).Toggle();
                await Task.CompletedTask;
            }
        }

        static public async Task InitializeTutorial(this IMvxViewModel viewModel)
        {
            await MvvmCross.Mvx.IoCProvider.Resolve<Dispatcher>().Invoke(CreateTutorialUiAsync);

            async Task CreateTutorialUiAsync()
            {
                var grid = await GetGrid(viewModel);
                if (grid is null)
                {
                    return;
                }
                // The Tutorial is added only when none exists yet, so repeated initialization
                // never adds a second one.
                if (grid.FindChild<Tutorial>(null) is null)
                {
                    grid.Children.Add(new Tutorial(viewModel));
                }
                await Task.CompletedTask;
            }
        }

        /// <summary>
        /// Returns null when the view is not a FrameworkElement. Otherwise it polls every 100 ms,
        /// with no limit, until a child Grid named "dialogHost" exists. Each await lets the
        /// dispatcher continue between polls so the view can finish loading.
        /// </summary>
        private static async Task<Grid> GetGrid(IMvxViewModel viewModel)
        {
            Grid grid = null;
            var framework = viewModel.GetView() as FrameworkElement;
            if (framework is null)
            {
                return grid;
            }
            grid = framework.FindChild<Grid>("dialogHost");
            while (grid is null)
            {
                await Task.Delay(100);
                grid = framework.FindChild<Grid>("dialogHost");
            }
            return grid;
        }

        /// <summary>
        /// Removes every leading and trailing double quote but keeps inner ones, for example
        /// "\"a\"b\"" becomes a"b. Null is returned as null.
        /// </summary>
        internal static string TrimQuotes(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Trim(new[] { '"' });
        }
    }
}
