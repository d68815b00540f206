/*
 * Shows Telerik prompt, alert and confirm dialogs, and busy-indicator progress, for a context
 * object by looking up the UI element registered for it with SetAssociation. Each dialog call
 * fills a DialogParameters with fixed button texts, the title, the message and that element as
 * owner. It then runs the RadWindow call through DispatcherHelper and returns a task that
 * completes only when the window raises Closed. Register contexts before any Show call, because
 * the lookup throws for null or unknown contexts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using garriTra.Controls;
using garriTra.Controls.Controls;
using garriTra.Helpers.ThreadingHelper;
using garriTra.Models.Plugin;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Navigation;

namespace garriTra.Controls.Models {
    public class DialogCoordinator : IDialogCoordinator{
        /// <summary>
        /// Keyed by the context object's equality, so a later SetAssociation for the same context
        /// replaces the earlier element.
        /// </summary>
        private readonly IDictionary<Object, DependencyObject> _contextInstances;
        public async Task<WindowClosedEventArgs> ShowPromptAsync(Object context, string title, string message,
            DialogParameters dialogParameters = null)
        {
            var args = await AddDialogAsync(RadWindow.Prompt, context, title, message, dialogParameters);

            return args;
        }

        public async Task<WindowClosedEventArgs> ShowAlertAsync(Object context, string title, string message,
            DialogParameters dialogParameters = null)
        {
            var args = await AddDialogAsync(RadWindow.Alert, context, title, message, dialogParameters);

            return args;
        }

        public async Task<WindowClosedEventArgs> ShowConfirmAsync(object context, string title, string message,
            DialogParameters dialogParameters = null) {
            var args = await AddDialogAsync(RadWindow.Confirm, context, title, message, dialogParameters);

            return args;
        }

        public async Task<IProgressDialogController> ShowProgressAsync(object context, string title, string message,
            System.Threading.CancellationTokenSource cancellationTokenSource = null) {

            var contentControl = ContentControlFromContext(context);
            // The indicator must already sit inside the registered element, and that existing
            // control is handed to the controller instead of a window being opened.
            var busyIndicator = contentControl.FindChildByType<MetroBusyIndicator>();
            if (busyIndicator == null) {
                throw new NullReferenceException("busy indicator cannot be found in owner");
            }
            // Nothing asynchronous happens here; Task.FromResult only wraps the controller, which
            // is built synchronously with the optional cancellation source.
            return await Task.FromResult(new ProgressDialogController(busyIndicator, message, cancellationTokenSource));
        }

 private async Task<WindowClosedEventArgs> AddDialogAsync(Action<DialogParameters> handle, object context, string title, string message,
            DialogParameters parameters = null) {
            // Turns the Closed event into an awaitable task: the handler wired in below sets the
            // result, so the task stays pending until the dialog is closed.
            var completion = new TaskCompletionSource<WindowClosedEventArgs>();
            DialogParameters dialogParameters = MergeDialogSettingWithGlobalSettings(parameters, context, title, message,
                (sender, args) => completion.SetResult(args));
            // The Closed handler is attached to the parameters before the dialog is shown, so no
            // close is missed; the window's result comes from completion.Task, not from this call.
            await DispatcherHelper.RunAsync(() => handle(dialogParameters));

            return await completion.Task;
        }

        private DialogParameters MergeDialogSettingWithGlobalSettings(DialogParameters settings, object context, string title, string message,
            EventHandler<WindowClosedEventArgs> eventHandler) {
            var childOwner = ContentControlFromContext(context);

            // A DialogParameters passed in by the caller is changed in place, and its button
            // texts, header and content are always overwritten.
            var coercedSettings = settings ?? new DialogParameters();
            coercedSettings.OkButtonContent = Properties.Resources.AffirmativeButtonText;
            coercedSettings.CancelButtonContent = Properties.Resources.NegativeButtonText;
            coercedSettings.Header = title;
            coercedSettings.Content = message;
            EventHandler<WindowClosedEventArgs> onceHandler = null;
            // The handler removes itself before forwarding, so reusing the same parameters object
            // cannot call SetResult again on a completed task, which would throw.
            onceHandler = (sender, args) => {
                coercedSettings.Closed -= onceHandler;
                eventHandler(sender, args);
            };
            coercedSettings.Closed += onceHandler;
            coercedSettings.Owner = childOwner;
            return coercedSettings;
        }

        private ContentControl ContentControlFromContext(object context) {
            return GetAssociation(context) as ContentControl;
        }

        /// <summary>
        /// Associate a context with a specific dependency object
        /// </summary>
        public void SetAssociation(DependencyObject element, object context) {
            // The indexer adds a new entry or overwrites an existing one, and a null context
            // throws from the dictionary itself.
            _contextInstances[context] = element;
        }

        /// <summary>
        /// Get the dependency object associated with this context
        /// </summary>
        public DependencyObject GetAssociation(object context) {
            if (context == null) {
                throw new ArgumentNullException("context");
            }
            if (!_contextInstances.ContainsKey(context)) {
                throw new Exception("context is not registered");
            }
            return _contextInstances[context];
        }

        public DialogCoordinator() {
            _contextInstances = new Dictionary<object, DependencyObject>();
        }
    }

    
}
