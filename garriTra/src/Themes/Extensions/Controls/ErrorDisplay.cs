using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using garriTra.Themes.Extensions.Properties;
using MvvmCross.Base;

namespace garriTra.Themes.Extensions.Controls
{
    /// <summary>
    /// Shows the errors of the two loggers (garriTra.IoC.Logger and garriTra.Logger.Log): the
    /// error window, or a message box.
    /// </summary>
    public class ErrorDisplay : garriTra.IoC.IErrorDisplay, garriTra.Logger.IErrorDisplay
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorWindow(Exception exception)
        {
            // Runs on the UI thread, so this may be called from any thread; the window is modeless.
            MvvmCross.Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                var errorWindow = new ErrorWindow(exception);
                errorWindow.Show();
            }, true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowErrorDialog(Exception exception)
        {
            // Blocks the calling thread until the user dismisses the box, unlike ShowErrorWindow.
            MessageBox.Show(exception.ToString(), Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
