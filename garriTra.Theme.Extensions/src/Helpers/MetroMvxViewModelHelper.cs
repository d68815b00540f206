/*
 * Extension helpers connecting MvvmCross view models to MahApps.Metro dialogs. Each dialog helper
 * finds the top-most parent model with GetParent and passes it as the dialog context to the
 * model's DialogWindowCoordinator, with the OK and Cancel texts taken from resources. The Try
 * overloads run an async delegate and log exceptions as fatal instead of rethrowing them.
 * InitializeViewModel and FinalizeViewModel toggle IsInitialized and create or cancel the shared
 * CancellationTokenSource, which the busy-indicator Try overload reads.
 */
using garriTra.Helpers.TextHelper;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Properties;
using MahApps.Metro.Controls.Dialogs;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace garriTra.Theme.Extensions.Helpers
{
    public static class MetroMvxViewModelHelper
    {
        /// <summary>
        /// Built on first read and cached in the static field below. The can-execute predicate
        /// always returns true, and nothing happens when no IClient is registered. A null parameter
        /// sends a null id.
        /// </summary>
        public static IMvxCommand<IMvxViewModel> GetHelpCommand => _getHelpCommand ?? (_getHelpCommand = new MvxAsyncCommand<IMvxViewModel>(
            async e =>
            {
                if (MvvmCross.Mvx.IoCProvider.TryResolve(out IClient client))
                    await client.GetHelp(e?.GetId(), "window");
            },
            e => true,
            false));
        private static IMvxCommand<IMvxViewModel> _getHelpCommand;

        /// <summary>
        /// Returns the runtime type name with TrimEndString applied to the suffix "ViewModel", or
        /// null for a null model.
        /// </summary>
        public static string GetId(this IMvxViewModel viewModel) => viewModel?.GetType().Name.TrimEndString("ViewModel");

        public static IMvxViewModel GetParent(this IMvxViewModel viewModel)
        {
            // Walks up while the current type declares a ParentViewModel property. If that value
            // is null or not an IMvxViewModel, the walk stops and the last model found is returned.
            while (viewModel?.GetType().GetProperty("ParentViewModel") is System.Reflection.PropertyInfo pi
                && pi.GetValue(viewModel) is IMvxViewModel parent)
                viewModel = parent;
            return viewModel;
        }

        /// <summary>
        /// When the caller passes settings, that same object is changed, so any button texts the
        /// caller set are overwritten. Null gets a fresh instance.
        /// </summary>
        private static MetroDialogSettings GetOrDefaultDialogSettings(this MetroDialogSettings settings)
        {
            if (settings is null)
                settings = new MetroDialogSettings();
            settings.AffirmativeButtonText = Resources.OK;
            settings.NegativeButtonText = Resources.Cancel;
            return settings;
        }

        public static Task<string> ShowInputAsyncEx(this IMetroDialogModel viewModel, string title, string message,
            MetroDialogSettings settings = null)
        {
            // The root parent is used as the dialog context, so a nested child model shows its
            // dialog through the owning model's context.
            return viewModel.DialogWindowCoordinator.ShowInputAsync(viewModel.GetParent(), title, message,
                settings.GetOrDefaultDialogSettings());
        }

        public static Task<MessageDialogResult?> ShowMessageAsyncEx(this IMetroDialogModel viewModel, string title, string message,
            MessageDialogStyle style = MessageDialogStyle.Affirmative,
            MetroDialogSettings settings = null)
        {
            return viewModel.DialogWindowCoordinator.ShowMessageAsync(viewModel.GetParent(), title, message,
                style, settings.GetOrDefaultDialogSettings());
        }

        public static Task<garriTra.Themes.Core.Controls.DialogWindows.BusyIndicatorDialogController> ShowBusyIndicatorAsyncEx(
            this IMetroDialogModel viewModel,
            string title = null,
            string message = null,
            bool isCancelable = false,
            MetroDialogSettings settings = null)
        {
            return viewModel.DialogWindowCoordinator.ShowBusyIndicatorAsync(viewModel.GetParent(),
                title, message, isCancelable, settings.GetOrDefaultDialogSettings());
        }

        public static async Task ShowToastAsyncEx(this IMetroDialogModel viewModel, string message, int duration = 3000)
        {
            // The duration, 3000 by default, is passed through unchanged.
            await viewModel.DialogWindowCoordinator.ShowToastAsync(viewModel.GetParent(), message, duration);
        }

        public static async Task Try(this IMetroDialogModel viewModel,
            Func<Task> task,
            string message)
        {
            // Exceptions from the delegate are only logged, so the caller cannot tell that it
            // failed. IMvxLog is resolved only when an exception occurs.
            try
            {
                await task();
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Fatal(ex, message);
            }
        }

        public static async Task Try(this IMetroDialogModel viewModel,
            Func<Themes.Core.Controls.DialogWindows.BusyIndicatorDialogController, Task> task,
            string message)
        {
            Themes.Core.Controls.DialogWindows.BusyIndicatorDialogController dialog = null;

            try
            {
                // This reads CancellationTokenSource without a null check. Before initialization
                // or after finalization it is null, so the property access throws, the error is
                // logged, and the delegate never runs.
                dialog = await viewModel.ShowBusyIndicatorAsyncEx(settings: new MetroDialogSettings()
                {
                    CancellationToken = viewModel.CancellationTokenSource.Token
                });

                await task(dialog);
            }
            catch (Exception ex)
            {
                MvvmCross.Mvx.IoCProvider.Resolve<IMvxLog>().Fatal(ex, message);
            }
            finally
            {
                // The dialog is null only when showing it failed. Otherwise it is closed even if
                // the delegate threw.
                if (dialog is not null)
                    await dialog.CloseAsync();
            }
        }

        public static async Task InitializeViewModel(this IMvxViewModel viewModel)
        {
            // Non-dialog models and models that are already initialized are skipped.
            // ConfigureAwait(false) lets the continuation run off the caller's context.
            if (viewModel is IMetroDialogModel dialogModel && !dialogModel.IsInitialized)
                await MvxNotifyTask.Create(async () =>
                {
                    await dialogModel.Try(async () =>
                    {
                        // Created before the inner call so that initialization code can use its
                        // token.
                        if (dialogModel.CancellationTokenSource is null)
                            dialogModel.CancellationTokenSource = new();
                        await dialogModel.InitializeViewModel();
                        // Set only after the inner call succeeds. On failure the flag stays false,
                        // the error is only logged, and a later call tries again.
                        dialogModel.IsInitialized = true;
                    }, "fail to initialize view model");
                }).Task.ConfigureAwait(false);
        }

        public static async Task FinalizeViewModel(this IMvxViewModel viewModel)
        {
            if (viewModel is IMetroDialogModel dialogModel && dialogModel.IsInitialized)
                await MvxNotifyTask.Create(async () =>
                {
                    await dialogModel.Try(async () =>
                    {
                        await dialogModel.FinalizeViewModel();
                        // If the inner finalize throws, these steps are skipped: the flag stays
                        // true and the source is not cancelled.
                        dialogModel.IsInitialized = false;
                        // Cancel(false) runs every registered callback even if one throws.
                        // Clearing the field lets the next initialization create a new source.
                        dialogModel.CancellationTokenSource.Cancel(false);
                        dialogModel.CancellationTokenSource = null;
                    }, "fail to finalize view model");
                }).Task.ConfigureAwait(false);
        }
    }
}
