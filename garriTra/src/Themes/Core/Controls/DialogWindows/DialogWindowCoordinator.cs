/*
 * Routes dialog requests from a context object, such as a view model, to the element that context
 * is registered with in MahApps' DialogParticipation, preferring the MetroWindow that contains
 * that element. Each Show method resolves that host through GetHost and forwards the call to it.
 * The busy-indicator call returns a null result and the toast call does nothing when no host is
 * found.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Reflection;

namespace garriTra.Themes.Core.Controls.DialogWindows
{
    public class DialogWindowCoordinator : IDialogWindowCoordinator
    {
        /// <summary>
        /// Shared instance, exposed as the interface type.
        /// </summary>
        public static readonly IDialogWindowCoordinator Instance = new DialogWindowCoordinator();

        public Task<string> ShowInputAsync(object context, string title, string message, MetroDialogSettings settings = null)
        {
            return GetHost(context).ShowInputWindowAsync(title, message, settings);
        }

        public Task<MessageDialogResult?> ShowMessageAsync(object context, string title, string message, MessageDialogStyle style = MessageDialogStyle.Affirmative, MetroDialogSettings settings = null)
        {
            return GetHost(context).ShowMessageWindowAsync(title, message, style, settings);
        }

        public Task<BusyIndicatorDialogController> ShowBusyIndicatorAsync(object context, string title, string message, bool isCancelable = false, MetroDialogSettings settings = null)
        {
            var hostObject = GetHost(context);
            // With no host the result is a completed task holding a null controller, so callers
            // must check the result.
            return hostObject == null
                ? Task.FromResult<BusyIndicatorDialogController>(null)
                : hostObject.ShowBusyIndicatorAsync(title, message, isCancelable, settings);
        }

        public async Task ShowToastAsync(object context, string message, int duration)
        {
            var target = GetHost(context);
            if (target == null)
                return;

            await target.ShowToastAsync(message, duration);
        }

        public static DependencyObject GetAssociation(object context)
        {
            if (context == null)
                return null;
            // DialogParticipation keeps its lookup methods non-public, so they are reached by
            // reflection; a null or unregistered context yields null.
            if (!(bool)typeof(DialogParticipation).GetMethod("IsRegistered", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new[] { context }))
                return null;
            return typeof(DialogParticipation).GetMethod("GetAssociation", BindingFlags.Static | BindingFlags.NonPublic)?.Invoke(null, new[] { context }) as DependencyObject;
        }

        public static DependencyObject GetHost(object context)
        {
            var association = GetAssociation(context);
            // Window.GetWindow is called on the element's own thread. If the element is not inside
            // a MetroWindow, the cast gives null and the element itself is returned as the host.
            DependencyObject contextAssociation = association?.Invoke(() => Window.GetWindow(association) as MetroWindow);
            return contextAssociation ?? association;
        }
    }
}
