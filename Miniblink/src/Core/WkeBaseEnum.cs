/*
 * Declares interop types for a native web library: a window-type enum with fixed integer values, a
 * four-int struct and a cdecl callback delegate.
 */
using System;

namespace Miniblink.Core
{
    public enum WkeWindowType
    {
        Popup = 0,

        Transparent = 1,
        Control = 2
    };

    public struct WkeWindowFeatures
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

    }

    /// <summary>
    /// Cdecl must match the native caller's calling convention, or the stack is cleaned up wrongly
    /// when native code invokes this delegate.
    /// </summary>
    [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate void WkeWindowDestroyCallback(IntPtr webWindow, IntPtr param);
}
