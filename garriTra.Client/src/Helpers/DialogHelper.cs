/*
 * Shows a Telerik dialog owned by the window that currently has foreground focus, falling back to
 * the first application window. Theme styles and an icon template are applied when the application
 * resources define them. Passing okAction chooses a confirm dialog that runs the action only when
 * OK is chosen. Otherwise an alert is shown. Either kind is modal or non-modal depending on
 * isModal.
 */
using garriTra.Controls.Controls;
using garriTra.Helpers;
using NativeMethodsHelper = garriTra.Helpers.NativeMethodsHelper;
using garriTra.Models.Session;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Telerik.Windows.Controls;

namespace garriTra.Client.Helpers
{
    public static class DialogHelper
    {
        public static void ShowDialog(string title, string message, string okContent, string cancelContent = "", IPathIcon icon = null, Action okAction = null, bool isModal = false)
        {
            // Native handle of the window focused system-wide. It can belong to another process,
            // in which case no window of this application matches it.
            var ForegroundWindow = NativeMethodsHelper.User32.GetForegroundWindow();

            var app = Application.Current;
            var windows = app.Windows.OfType<Window>().ToList();
            // With no handle match, the first application window becomes the owner. With no
            // windows at all, Owner stays null.
            var currentWindow = windows.FirstOrDefault(e => new WindowInteropHelper(e).Handle == ForegroundWindow) ?? windows.FirstOrDefault();

            DialogParameters parameters = new DialogParameters
            {
                OkButtonContent = okContent,
                CancelButtonContent = cancelContent,
                Header = title,
                Content = message,
                Owner = currentWindow
            };

            // TryFindResource returns null for a missing key, so the Telerik default style stays
            // in place instead of failing.
            var windowStyle = app.TryFindResource("MetroRadDialogStyle") as Style;
            if (windowStyle != null)
            {
                parameters.WindowStyle = windowStyle;
            }

            if (icon != null)
            {
                var templateName = app.TryFindResource("MetroRadDialogIconDataTemplate") as DataTemplate;
                if (templateName != null)
                {
                    // The icon is set only together with its template, so an icon without the
                    // template resource is ignored.
                    parameters.IconContent = icon;
                    parameters.IconTemplate = templateName;
                }
            }

            Action<DialogParameters> dialogType;
            if (okAction != null)
            {
                parameters.Closed = (s, e) =>
                {
                    // A null or false result (cancel, or closing without a choice) returns early.
                    // Only an explicit true runs okAction.
                    if (e.DialogResult == null)
                    {
                        return;
                    }

                    if (e.DialogResult.Value != true)
                    {
                        return;
                    }


                    okAction();
                };

                var contentStyle = app.TryFindResource("MetroRadConfirmStyle") as Style;
                if (contentStyle != null)
                {
                    parameters.ContentStyle = contentStyle;
                }

                // The cast gives the conditional one delegate type for the two method groups.
                dialogType = isModal ? (Action<DialogParameters>)RadWindow.Confirm : MetroWindow.ConfirmNoModal;
            }
            else
            {
                var contentStyle = app.TryFindResource("MetroRadAlertStyle") as Style;
                if (contentStyle != null)
                {
                    parameters.ContentStyle = contentStyle;
                }

                dialogType = isModal ? (Action<DialogParameters>)RadWindow.Alert : MetroWindow.AlertNoModal;
            }

            dialogType(parameters);
        }
    }
}
