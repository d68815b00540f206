/*
 * A MetroWindow used as a standalone dialog window that is tied to an owning MetroWindow. The
 * constructor picks the dialog settings and hooks Loaded and Unloaded. Callers set HasCloseButton,
 * call InitializeDialog, and then await ShowAsync until the window has loaded. WaitForCloseAsync
 * makes every activation of the owner re-activate the dialog until the dialog closes, and
 * WaitForLoadAsync removes that link again. When the dialog loses activation to its owner, it
 * takes activation back and flashes its glow brush.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;


namespace garriTra.Themes.Core.Controls.DialogWindows
{
    /// <summary>
    /// Base class for specific dialogs.
    /// </summary>
    public abstract class BaseDialogWindow : MetroWindow
    {
        /// <summary>
        /// The defaults are 26, 15 and 12 device-independent units. A local value or a style
        /// overrides them.
        /// </summary>
        public static readonly DependencyProperty DialogTitleFontSizeProperty = DependencyProperty.Register(nameof(DialogTitleFontSize), typeof(double), typeof(BaseDialogWindow), new PropertyMetadata(26d));
        public static readonly DependencyProperty DialogMessageFontSizeProperty = DependencyProperty.Register(nameof(DialogMessageFontSize), typeof(double), typeof(BaseDialogWindow), new PropertyMetadata(15d));
        public static readonly DependencyProperty DialogButtonFontSizeProperty = DependencyProperty.Register(nameof(DialogButtonFontSize), typeof(double), typeof(BaseDialogWindow), new PropertyMetadata(12d));

        public double DialogTitleFontSize
        {
            get => (double)GetValue(DialogTitleFontSizeProperty);
            set => SetValue(DialogTitleFontSizeProperty, value);
        }

        public double DialogMessageFontSize
        {
            get => (double)GetValue(DialogMessageFontSizeProperty);
            set => SetValue(DialogMessageFontSizeProperty, value);
        }

        public double DialogButtonFontSize
        {
            get => (double)GetValue(DialogButtonFontSizeProperty);
            set => SetValue(DialogButtonFontSizeProperty, value);
        }

        /// <summary>
        /// This flag stops a second deactivation from starting another flash loop while one is
        /// still running.
        /// </summary>
        private bool _isGlowing;

        private readonly MetroDialogSettings _dialogSettings;

        private MetroWindow _owningWindow;

        protected internal MetroWindow OwningWindow
        {
            get => _owningWindow;

            internal set => _owningWindow = value;
        }

        /// <summary>
        /// Gets the dialog settings.
        /// </summary>
        public MetroDialogSettings DialogSettings => _dialogSettings;

        /// <summary>
        /// Whether the title bar keeps its close button; closing that way gives no button result.
        /// </summary>
        public bool HasCloseButton { get; set; }

        /// <summary>
        /// Whether the dialog draws its own themed background.
        /// </summary>
        public bool ShowBackground { get; set; }

        /// <summary>
        /// Takes the theme brushes of the owner, so the dialog looks like the window it belongs to.
        /// </summary>
        public void HandleThemeChange()
        {
            // Without a MetroWindow owner, the dialog keeps its own brushes.
            if (OwningWindow == null)
            {
                return;
            }

            Foreground = OwningWindow.Foreground;
            if (ShowBackground)
            {
                Background = OwningWindow.Background;
            }
        }

        /// <summary>
        /// Applies the settings that were set after construction, before the dialog is shown.
        /// </summary>
        public void InitializeDialog()
        {
            // HasCloseButton does nothing by itself; this method applies it. When it is false,
            // WindowStyle.None removes the whole title bar, close button included.
            SizeToContent = SizeToContent.WidthAndHeight;
            if (!HasCloseButton)
            {
                WindowStyle = WindowStyle.None;
            }
        }

        /// <summary>
        /// Shows the dialog and completes once it has loaded.
        /// </summary>
        public Task ShowAsync()
        {
            // The Loaded handler is attached before Show, so a Loaded event raised during Show is
            // not missed. OnShown runs after Show returns, which may be before the returned task
            // completes.
            var loaded = WaitForLoadAsync();
            Show();
            OnShown();
            return loaded;
        }

        public Task CloseAsync()
        {
            // Close runs synchronously, so the returned task has already completed.
            Close();
            return Task.CompletedTask;
        }

        private void BaseMetroDialog_Loaded(object sender, RoutedEventArgs e)
        {
            OnLoaded();
        }

        private void BaseMetroDialog_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Raises the System.Windows.Window.Deactivated event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
        protected override void OnDeactivated(EventArgs e)
        {
            base.OnDeactivated(e);

            // InvokeAsync runs FlyThisWindow after deactivation has finished, so its active-window
            // check sees the window that took activation. The returned task is not awaited.
            Dispatcher.InvokeAsync<Task>(FlyThisWindow);
        }
        
        public Task WaitForLoadAsync()
        {
            // Throws if it is called from a thread other than the window's dispatcher thread.
            Dispatcher.VerifyAccess();

            if (_owningWindow != null)
            {
                // Undoes what WaitForCloseAsync set up. Removing a handler that was never attached
                // has no effect.
                _owningWindow.IgnoreTaskbarOnMaximize = false;
                _owningWindow.Activated -= OwningWindow_Activated;
            }

            // An already loaded window completes at once and skips the Focus call.
            if (IsLoaded)
            {
                return Task.CompletedTask;
            }

            var isLoadedTask = new TaskCompletionSource<object>();

            void HandleLoaded(object o, RoutedEventArgs routedEventArgs)
            {
                // The handler removes itself, so only the first Loaded event focuses the window
                // and completes the task.
                Loaded -= HandleLoaded;
                Focus();

                isLoadedTask.TrySetResult(null);
            }

            Loaded += HandleLoaded;

            return isLoadedTask.Task;
        }

        public Task WaitUntilUnloadedAsync()
        {
            var isClosedTask = new TaskCompletionSource<object>();

            // The task completes on the first Unloaded event after this call.
            Unloaded += (_, __) =>
            {
                isClosedTask.TrySetResult(null);
            };

            return isClosedTask.Task;
        }

        public Task WaitForCloseAsync()
        {
            var isClosedTask = new TaskCompletionSource<object>();

            Dispatcher.VerifyAccess();

            if (_owningWindow != null)
            {
                // While the dialog is open, activating the owner brings the dialog back to the
                // front. The Closed handler below undoes this.
                _owningWindow.IgnoreTaskbarOnMaximize = true;
                _owningWindow.Activated += OwningWindow_Activated;
            }

            Closed += (o, args) =>
            {
                if (_owningWindow != null)
                {
                    _owningWindow.IgnoreTaskbarOnMaximize = false;
                    _owningWindow.Activated -= OwningWindow_Activated;
                }

                isClosedTask.TrySetResult(null);
            };

            BringIntoView();

            return isClosedTask.Task;
        }

        private void OwningWindow_Activated(object sender, EventArgs e)
        {
            // Invoke blocks the owner's Activated handler until Activate has run on the dialog's
            // thread.
            Dispatcher.Invoke(() => { Activate(); });
        }

        /// <summary>
        /// Called when [shown].
        /// </summary>
        protected internal virtual void OnShown()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        /// <summary>
        /// Called when [close].
        /// </summary>
        protected internal virtual void OnClose()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseDialogWindow" /> class.
        /// </summary>
        /// <param name="owningWindow">The owning window.</param>
        /// <param name="settings">The settings.</param>
        protected BaseDialogWindow(DependencyObject owningWindow, MetroDialogSettings settings)
        {
            // An owner that is not a MetroWindow gives null, and then every owner-dependent step
            // is skipped.
            OwningWindow = owningWindow as MetroWindow;

            // The settings are taken in this order: the explicit settings, then the owner's
            // MetroDialogOptions, then fresh defaults.
            _dialogSettings = settings ?? (OwningWindow?.MetroDialogOptions ?? new MetroDialogSettings());

            if (DialogSettings.CustomResourceDictionary != null)
            {
                // Merging the dictionary into the window's own resources lets it override theme
                // resources found by lookup from this window.
                Resources.MergedDictionaries.Add(DialogSettings.CustomResourceDictionary);
            }

            Loaded += BaseMetroDialog_Loaded;
            Unloaded += BaseMetroDialog_Unloaded;
        }

        /// <summary>
        /// After base.Show(), the window may not have been Activated yet
        /// </summary>
        private async Task FlyThisWindow()
        {
            if (OwningWindow == null) return;

            // The dialog reclaims activation only when the owner is the application's active
            // window, for example after the owner was clicked.
            if (Application.Current.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive) != OwningWindow) return;

            Activate();
            Focus();

            if (_isGlowing) return;
            _isGlowing = true;

            // Three rounds of two 50 ms delays give a flash of about 300 ms, and the saved glow
            // brush is restored at the end. If the FlashGlowBrush resource is missing, flashBrush
            // is null and the glow is cleared during each flash step.
            var glowBrush = GetValue(GlowBrushProperty);
            var flashBrush = TryFindResource("FlashGlowBrush") as Brush;

            for (var i = 0; i < 3; i++)
            {
                await Task.Delay(50);
                SetValue(GlowBrushProperty, flashBrush);
                await Task.Delay(50);
                SetValue(GlowBrushProperty, glowBrush);
            }

            _isGlowing = false;
        }
    }
}
