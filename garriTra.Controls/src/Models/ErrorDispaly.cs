/*
 * Shows an exception to the user, either as a non-blocking ErrorWindow created on the UI thread or
 * as a modal WinForms message box.
 */
using GalaSoft.MvvmLight.Threading;
using garriTra.Controls.Controls;
using garriTra.Logger;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ErrorWindow = garriTra.Controls.Controls.ErrorWindow;

namespace garriTra.Controls.Models
{
    public class ErrorDispaly : IErrorDisplay
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorWindow(Exception exception)
        {
            // Runs immediately when already on the UI thread, otherwise queues asynchronously, so
            // this method may return before the window appears.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ErrorWindow errorWindow = new ErrorWindow(exception);
                errorWindow.Show();
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorDialog(Exception exception)
        {
            // Unlike ShowErrorWindow, this runs on the caller's thread and blocks it until OK is
            // pressed.
            MessageBox.Show(exception.ToString(), Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
