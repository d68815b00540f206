/*
 * A disposable scope that freezes redrawing of PowerPoint's window through Win32 LockWindowUpdate
 * when it is built, and unlocks it on Dispose or finalization.
 */
using System;
using garriTra.Helpers.ApplicationHelper;
using Vanara.PInvoke;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    public class ScreenUpdating : IDisposable
    {
        private readonly IntPtr _directHWnd;
        private bool _locked;

        public ScreenUpdating(PowerPoint.Application application)
        {
            _directHWnd = application.GetDirectHWnd();

            User32.LockWindowUpdate(_directHWnd);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        ~ScreenUpdating()
        {
            Dispose(false);
        }

        private void Dispose(bool disposing)
        {
            // _locked turns true once unlocking has run, so later Dispose calls or the finalizer
            // do nothing.
            if (_locked) return;

            User32.LockWindowUpdate(IntPtr.Zero);

            _locked = true;
        }
    }
}
