/*
 * Shows an exception either as a non-modal ErrorWindow queued through DispatcherHelper.RunAsync or
 * as a blocking WinForms message box with the full exception text.
 */
using garriTra.Controls.Controls;
using garriTra.Controls.Properties;
using garriTra.Helpers;
using garriTra.Helpers.ThreadingHelper;
using garriTra.Helpers.WindowHelper;
using garriTra.IoC;
using NativeMethodsHelper = garriTra.Helpers.NativeMethodsHelper;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace garriTra.Controls.Models
{
    public class ErrorDisplay : IErrorDisplay
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorWindow(Exception exception)
        {
            DispatcherHelper.RunAsync(() =>
            {
                // Whichever window is in the foreground when the queued action runs becomes the
                // owner, so the error window stays above it.
                var foregroundHwnd = NativeMethodsHelper.User32.GetForegroundWindow();
                var errorWindow = new ErrorWindow(exception);
                new System.Windows.Interop.WindowInteropHelper(errorWindow).Owner = foregroundHwnd;
                errorWindow.Show();
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorDialog(Exception exception)
        {
            // Blocks the calling thread until OK is pressed.
            MessageBox.Show(exception.ToString(), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
