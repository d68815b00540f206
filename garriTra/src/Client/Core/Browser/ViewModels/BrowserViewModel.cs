/*
 * Backs a browser dialog window. It places an IBrowserHost control inside the window, mirrors the
 * control's loading state and title, keeps the control's color theme in step with the application,
 * and reads or applies window placement as a BrowserWindowConfig. On view load it adds the browser
 * view, initializes it, subscribes to its events and themes it, and only then completes the
 * completion source, so a Navigate call made earlier waits until then before loading its URL. On
 * unload it detaches the handlers, disposes the browser and removes this page from the browser
 * manager. Window geometry is read and written through the window's dispatcher.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using garriTra.Client.Core.Browser.Views;
using garriTra.Models.Client;
using garriTra.Themes.Core;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Mvx.Views;
using garriTra.Themes.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;

namespace garriTra.Client.Core.Browser.ViewModels
{
    public class BrowserViewModel : MetroDialogModel
    {
        public const double DefaultWidth = 300;
        public const double DefaultHeight = 300;

        private readonly MetroMvxApplication app;

        /// <summary>
        /// Completed at the end of OnViewLoaded; Navigate awaits it so no URL is loaded before the
        /// browser has been initialized and themed.
        /// </summary>
        private readonly TaskCompletionSource<bool> tcs;

        private IMvxCommand<string> executeCallbackCommand;

        private IMvxCommand forceReloadCommand;

        internal BrowserWindow Window { get; private set; }

        private bool isLoading;

        private IMvxCommand reloadCommand;

        private IMvxCommand toggleTutorialCommand;

        /// <summary>
        /// Last URL given to Navigate, kept as a fallback for ToggleTutorial when the browser
        /// reports no URL of its own.
        /// </summary>
        private string url;

        public BrowserViewModel(IBrowserHost browser, BrowserWindowConfig initialConfig)
        {
            app = (MetroMvxApplication) Application.Current;

            Browser = browser;
            InitialConfig = initialConfig;

            // Starts true so bindings show a loading state until the browser raises its first
            // LoadingStateChanged.
            isLoading = true;

            tcs = new TaskCompletionSource<bool>();
        }

        public bool IsLoading
        {
            get => isLoading;
            set => SetProperty(ref isLoading, value);
        }

        /// <summary>
        /// Created lazily on first access and reused afterwards; the predicate always allows
        /// execution.
        /// </summary>
        public IMvxCommand ReloadCommand =>
            reloadCommand ??
            (reloadCommand = new MvxAsyncCommand(
                async () => { await Browser.Reload(); },
                () => true));

        public IMvxCommand ForceReloadCommand =>
            forceReloadCommand ??
            (forceReloadCommand = new MvxAsyncCommand(
                async () => { await Browser.Reload(forceReload: true); }));

        public IMvxCommand ToggleTutorialCommand =>
            toggleTutorialCommand ??
            (toggleTutorialCommand = new MvxAsyncCommand(async () => { await ToggleTutorial(); }));

        /// <summary>
        /// Appends "()" to the argument, so "refresh" runs "refresh()" in the page; the returned
        /// task is not awaited, so results and failures are not observed here.
        /// </summary>
        public IMvxCommand<string> ExecuteCallbackCommand =>
            executeCallbackCommand ??
            (executeCallbackCommand = new MvxCommand<string>(args => { Browser.ExecuteJavaScriptAsync($"{args}()"); }));

        public BrowserWindowConfig InitialConfig { get; }

        public IBrowserHost Browser { get; }

        /// <summary>
        /// The URL is stored before waiting, so ToggleTutorial has a fallback even while the load
        /// is still pending until OnViewLoaded completes the source.
        /// </summary>
        public async Task Navigate(string url)
        {
            this.url = url;

            await tcs.Task;

            await Browser.LoadURL(url);
        }

        public async Task ClearCache()
        {
            await Browser.ClearCache();
        }

        /// <summary>
        /// Returns null until a view has been attached. Right and Bottom are distances from the
        /// window's edges to the work area's edges: a work area right edge of 1920, Left 1500 and
        /// ActualWidth 300 give Right 120. Dispatcher.Invoke blocks until the delegate has run, so
        /// config is filled before it is returned.
        /// </summary>
        public async Task<BrowserWindowConfig> GetWindow()
        {
            if (Window == null)
            {
                return null;
            }

            var rcWorkArea = SystemParameters.WorkArea;

            BrowserWindowConfig config = null;

            Window.Dispatcher.Invoke(() =>
            {
                config = new BrowserWindowConfig(
                       InitialConfig.Id,
                       Browser.URL,
                       Window.Left,
                       Window.Top,
                       rcWorkArea.Right - Window.Left - Window.ActualWidth,
                       rcWorkArea.Bottom - Window.Top - Window.ActualHeight,
                       Window.ActualWidth,
                       Window.ActualHeight,
                       Window.MinWidth,
                       Window.MinHeight,
                       Window.MaxWidth,
                       Window.MaxHeight,
                       Window.ResizeMode,
                       Window.ShowTitleBar,
                       Window.TitleBarHeight,
                       Window.ShowMinButton,
                       Window.ShowMaxRestoreButton,
                       Window.WindowStyle,
                       Window.WindowState,
                       Window.ShowInTaskbar,
                       Window.Visibility,
                       Window.Topmost);
            });

            await Task.CompletedTask;

            return config;
        }

        /// <summary>
        /// Does nothing while no window is attached; otherwise applies only the config values that
        /// are non-null and leaves the other window properties as they are. The optional misc
        /// action runs on the dispatcher after all values have been applied.
        /// </summary>
        public void SetWindow(BrowserWindowConfig config, Action misc = null)
        {
            Window?.Dispatcher.Invoke(() =>
                                          {
                                              var window = Window;

                                              if (config.Top != null)
                                              {
                                                  window.Top = config.Top.Value;
                                              }

                                              if (config.Left != null)
                                              {
                                                  window.Left = config.Left.Value;
                                              }

                                              if (config.MinWidth != null)
                                              {
                                                  window.MinWidth = config.MinWidth.Value;
                                              }

                                              if (config.MinHeight != null)
                                              {
                                                  window.MinHeight = config.MinHeight.Value;
                                              }

                                              if (config.MaxWidth != null)
                                              {
                                                  window.MaxWidth = config.MaxWidth.Value;
                                              }

                                              if (config.MaxHeight != null)
                                              {
                                                  window.MaxHeight = config.MaxHeight.Value;
                                              }

                                              if (config.ResizeMode != null)
                                              {
                                                  window.ResizeMode = config.ResizeMode.Value;
                                              }

                                              if (config.ShowInTaskbar != null)
                                              {
                                                  window.ShowInTaskbar = config.ShowInTaskbar.Value;
                                              }

                                              if (config.WindowStyle != null)
                                              {
                                                  window.WindowStyle = config.WindowStyle.Value;
                                              }

                                              if (config.WindowState != null)
                                              {
                                                  window.WindowState = config.WindowState.Value;
                                              }

                                              if (config.ShowTitleBar != null)
                                              {
                                                  window.ShowTitleBar = config.ShowTitleBar.Value;
                                              }

                                              if (config.ShowMaxRestoreButton != null)
                                              {
                                                  window.ShowMaxRestoreButton = config.ShowMaxRestoreButton.Value;
                                              }

                                              if (config.ShowMinButton != null)
                                              {
                                                  window.ShowMinButton = config.ShowMinButton.Value;
                                              }

                                              if (config.Visibility != null)
                                              {
                                                  window.Visibility = config.Visibility.Value;
                                              }

                                              if (config.Width != null)
                                              {
                                                  window.Width = config.Width.Value;
                                              }

                                              if (config.Height != null)
                                              {
                                                  window.Height = config.Height.Value;
                                              }

                                              // Right and Bottom are applied after Width and
                                              // Height and use the window's ActualWidth and
                                              // ActualHeight, so when they are set they override
                                              // any Left or Top applied above. Example: a work
                                              // area bottom of 1040, Bottom 40 and ActualHeight
                                              // 300 give Top 700.
                                              var rcWorkArea = SystemParameters.WorkArea;

                                              if (config.Right != null)
                                              {
                                                  window.Left = rcWorkArea.Right - config.Right.Value - window.ActualWidth;
                                              }

                                              if (config.Bottom != null)
                                              {
                                                  window.Top = rcWorkArea.Bottom - config.Bottom.Value - window.ActualHeight;
                                              }

                                              if (config.TitleBarHeight != null)
                                              {
                                                  // The cast to int drops any fractional part of the
                                                  // configured height.
                                                  window.TitleBarHeight = (int) config.TitleBarHeight.Value;
                                              }

                                              if (config.TopMost != null)
                                              {
                                                  // TopMost both pins the window on top and, when true,
                                                  // activates it; false only clears Topmost and leaves
                                                  // activation alone.
                                                  window.Topmost = config.TopMost.Value;

                                                  if (config.TopMost.Value)
                                                  {
                                                      window.Activate();
                                                  }
                                              }

                                              misc?.Invoke();
                                          });
        }

        /// <summary>
        /// Casts the view to a plain WPF Window to get its native handle; WindowInteropHelper
        /// reports zero while the native window has not been created yet.
        /// </summary>
        public IntPtr GetHWnd()
        {
            return new WindowInteropHelper((System.Windows.Window) Window).Handle;
        }

        /// <summary>
        /// Ignores notifications that the browser is no longer initialized; each time it becomes
        /// initialized, the application's current color variation is applied again.
        /// </summary>
        private void OnBrowserInitialized(object sender, IBrowserHost.InitializedChangedEventArgs e)
        {
            if (!e.IsInitialized)
            {
                return;
            }

            ChangeTheme(app.ColorVariation);
        }

        private void ChangeTheme(ColorVariation value)
        {
            Browser.SetTheme(value);
        }

        private void OnBrowserLoadingStateChanged(object sender, IBrowserHost.LoadingStateChangedEventArgs e)
        {
            IsLoading = e.IsLoading;
        }

        /// <summary>
        /// A null title becomes an empty string, so the dialog title is never set to null.
        /// </summary>
        private void OnBrowserTitleChanged(object sender, IBrowserHost.TitleTitleChangedEventArgs e)
        {
            Title = e.Title ?? string.Empty;
        }

        /// <summary>
        /// Forwards application theme changes to the browser for as long as this page is
        /// subscribed, which is from OnViewLoaded until OnViewUnloaded.
        /// </summary>
        private void OnAppThemeChanged(object sender, garriTra.Models.Event.EventArgs<ColorVariation> e)
        {
            ChangeTheme(e.Value);
        }

        /// <summary>
        /// Captures the window and applies the initial placement as early as possible; OnViewLoaded
        /// captures the window and applies the same config again.
        /// </summary>
        public override void OnViewInitialized(object sender, EventArgs args)
        {
            base.OnViewInitialized(sender, args);

            Window = (BrowserWindow) sender;

            SetWindow(InitialConfig);
        }

        /// <summary>
        /// Order matters here: the browser view is added to the window and focused, Initialize is
        /// awaited, the events are subscribed, and the theme is set before the completion source is
        /// set. Because subscription comes after Initialize, an Initialized event raised during
        /// Initialize is not handled, so the explicit SetTheme call below applies the theme
        /// directly.
        /// </summary>
        public override async void OnViewLoaded(object sender, EventArgs args)
        {
            base.OnViewLoaded(sender, args);

            Window = (BrowserWindow) sender;

            SetWindow(InitialConfig);

            FrameworkElement browserView = Browser.View;

            Window.RootControl.Children.Add(browserView);

            FocusManager.SetFocusedElement(Window, browserView);

            await Browser.Initialize();

            Browser.Initialized += OnBrowserInitialized;
            Browser.LoadingStateChanged += OnBrowserLoadingStateChanged;
            Browser.TitleChanged += OnBrowserTitleChanged;

            app.ColorVariationChanged += OnAppThemeChanged;

            await Browser.SetTheme(app.ColorVariation);

            tcs.SetResult(true);
        }

        /// <summary>
        /// Returns early when no window was ever attached, which skips all cleanup. Otherwise it
        /// mirrors the subscriptions made in OnViewLoaded, disposes the browser, and casts the
        /// resolved manager to BrowserManager to call RemovePage.
        /// </summary>
        public override void OnViewUnloaded(object sender, EventArgs args)
        {
            base.OnViewUnloaded(sender, args);

            if (Window == null)
            {
                return;
            }

            Browser.Initialized -= OnBrowserInitialized;
            Browser.LoadingStateChanged -= OnBrowserLoadingStateChanged;
            Browser.TitleChanged -= OnBrowserTitleChanged;

            Browser.Dispose();

            app.ColorVariationChanged -= OnAppThemeChanged;

            ((BrowserManager) Mvx.IoCProvider.Resolve<IBrowserManager>()).RemovePage(this);
        }

        public async Task ShowDevTools()
        {
            await Browser.ShowDevTools();
        }

        /// <summary>
        /// Calls toggleTutorial() in the page. An exception or a null result counts as failure, and
        /// it then opens the browser's current URL, or the last URL passed to Navigate, through
        /// MetroViewModelHelper.OpenUrl. Nothing is opened when neither URL parses as an absolute
        /// URI, for example when both are null.
        /// </summary>
        private async Task ToggleTutorial()
        {
            var failed = false;

            try
            {
                var result = await Browser.ExecuteJavaScriptAsync("toggleTutorial()");

                if (result == null)
                {
                    throw new InvalidOperationException("The page returned no result.");
                }
            }
            catch (Exception)
            {
                failed = true;
            }

            if (failed && Uri.TryCreate(Browser.URL ?? url, UriKind.Absolute, out var uri))
            {
                await MetroViewModelHelper.OpenUrl(uri.ToString());
            }
        }
    }
}
