/*
 * Registers one system-wide hotkey against the window handle captured at construction and routes
 * its messages to a caller-supplied hook on that window's HwndSource. The hotkey id comes from a
 * global atom, and unregistering releases the atom together with the hotkey. Registering again
 * first drops any earlier registration, and Dispose does the same cleanup.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using NativeMethodsHelper = garriTra.Helpers.NativeMethodsHelper;

namespace garriTra.Controls.Helpers.GlobalHotKeys
{
    public class GlobalHotKeysHelper : IDisposable
    {
        public IntPtr Handle;

        /// <summary>
        /// The window must already have its native handle here; otherwise WindowInteropHelper
        /// reports IntPtr.Zero and every later call uses that value.
        /// </summary>
        public GlobalHotKeysHelper(Window handleWindow)
        {
            var handle = new WindowInteropHelper(handleWindow);
            this.Handle = handle.Handle;
        }

        public short HotKeyId { get; private set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            this.UnRegisterGlobalHotKey();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RegisterGlobalHotKey(NativeMethodsHelper.User32.Modifiers modifiers, Keys hotkey, HwndSourceHook hook)
        {
            const int VK_ESCAPE = 0x1B;

            this.UnRegisterGlobalHotKey();
            HwndSource source = HwndSource.FromHwnd(this.Handle);
            source?.AddHook(hook);
            // The atom name joins the managed thread id as eight hex digits with the type's full
            // name; for example, thread 10 gives 0000000A followed by the name.
            var atomName = Thread.CurrentThread.ManagedThreadId.ToString("X8") + this.GetType().FullName;
            this.HotKeyId = NativeMethodsHelper.Kernel32.GlobalAddAtom(atomName);
            if (this.HotKeyId == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }

            // Register the hotkey.
            if (!NativeMethodsHelper.User32.RegisterHotKey(this.Handle,
                this.HotKeyId, (uint)modifiers, (uint)hotkey))
            {
                // registration failed. throw an exception.
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UnRegisterGlobalHotKey()
        {
            // HotKeyId 0 means nothing is registered, so repeated calls and Dispose after an
            // unregister do nothing.
            if (this.HotKeyId == 0)
                return;

            NativeMethodsHelper.User32.UnRegisterHotKey(this.Handle, this.HotKeyId);
            NativeMethodsHelper.Kernel32.GlobalDeleteAtom(this.HotKeyId);
            this.HotKeyId = 0;
        }
    }
}
