/*
 * Captures the clipboard's current data object when constructed and puts it back when Restore or
 * Dispose runs, so a using block can change the clipboard temporarily. Restore clears the
 * clipboard and then sets the saved object, logging any exception instead of throwing it.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;
using garriTra.Logger;

namespace garriTra.Helpers.ClipboardHelper {
    public class ClipboardRestoreHelper : IDisposable
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClipboardRestoreHelper() {
            // The snapshot is taken only once, here, so every later Restore puts back this same
            // object.
            savedDataObject = Clipboard.GetDataObject();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDataObject GetSavedDataObject() {
            return savedDataObject;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            Restore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Restore() {
            try
            {
                Clipboard.Clear();
                Clipboard.SetDataObject(GetSavedDataObject());
            }
            catch (Exception ex)
            {
                // Swallowing the exception lets Dispose finish at the end of a using block even
                // when the clipboard cannot be restored.
                Log.Error(ex, AppErrorCode.CLIPBOARD_RESTORE_ERROR);
            }
        }

        private readonly IDataObject savedDataObject;
    }
}
