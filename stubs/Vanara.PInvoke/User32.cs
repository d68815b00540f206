// Stand-in for Vanara.PInvoke.User32: the user32.dll functions, enums and structs this tree calls.
using System;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32.SafeHandles;

namespace Vanara.PInvoke
{
    /// <summary>Functions of user32.dll. They run only on Windows.</summary>
    public static partial class User32
    {
        private const string Lib = "user32.dll";

        /// <summary>Window messages.</summary>
        public enum WindowMessage : uint
        {
            /// <summary>The left mouse button went down in a window's non-client area.</summary>
            WM_NCLBUTTONDOWN = 0x00A1,
        }

        /// <summary>Which ancestor GetAncestor returns.</summary>
        public enum GetAncestorFlag : uint
        {
            /// <summary>The root window, by walking the chain of parent windows.</summary>
            GA_ROOT = 2,
        }

        /// <summary>Kinds of hook procedure for SetWindowsHookEx.</summary>
        public enum HookType
        {
            /// <summary>Messages before the system sends them to the destination window procedure.</summary>
            WH_CALLWNDPROC = 4,

            /// <summary>Low-level mouse input events.</summary>
            WH_MOUSE_LL = 14,
        }

        /// <summary>Which value of a window SetWindowLong changes.</summary>
        public enum WindowLongFlags
        {
            /// <summary>The extended window styles.</summary>
            GWL_EXSTYLE = -20,
        }

        /// <summary>Modifier keys of a hot key.</summary>
        [Flags]
        public enum HotKeyModifiers : uint
        {
        }

        /// <summary>A hook procedure.</summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        /// <summary>A callback of EnumChildWindows; returning false stops the enumeration.</summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public delegate bool EnumWindowsProc(HWND hwnd, IntPtr lParam);

        /// <summary>The message passed to a WH_CALLWNDPROC hook procedure.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CWPSTRUCT
        {
            public IntPtr lParam;

            public IntPtr wParam;

            public uint message;

            public HWND hwnd;
        }

        /// <summary>Mouse event data passed to a mouse hook procedure.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MOUSEHOOKSTRUCT
        {
            /// <summary>The cursor position in screen coordinates.</summary>
            public POINT pt;

            public HWND hwnd;

            public uint wHitTestCode;

            public UIntPtr dwExtraInfo;
        }

        /// <summary>A hook handle; releasing it removes the hook.</summary>
        public class SafeHHOOK : SafeHandleZeroOrMinusOneIsInvalid
        {
            public SafeHHOOK() : base(true)
            {
            }

            public SafeHHOOK(IntPtr preexistingHandle, bool ownsHandle = true) : base(ownsHandle)
            {
                SetHandle(preexistingHandle);
            }

            protected override bool ReleaseHandle() => NativeUnhookWindowsHookEx(handle);
        }

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ReleaseCapture();

        [DllImport(Lib)]
        public static extern HWND GetActiveWindow();

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool PostMessage(HWND hWnd, WindowMessage Msg, nint wParam, nint lParam);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern nint SendMessage(HWND hWnd, uint Msg, nint wParam, nint lParam);

        [DllImport(Lib, SetLastError = true)]
        public static extern HWND GetAncestor(HWND hwnd, GetAncestorFlag gaFlags);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnableWindow(HWND hWnd, [MarshalAs(UnmanagedType.Bool)] bool bEnable);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ShowWindow(HWND hWnd, ShowWindowCommand nCmdShow);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool MoveWindow(HWND hWnd, int X, int Y, int nWidth, int nHeight, [MarshalAs(UnmanagedType.Bool)] bool bRepaint);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(HWND hWnd, out RECT lpRect);

        [DllImport(Lib, SetLastError = true)]
        public static extern HDC GetDC(HWND hWnd);

        [DllImport(Lib, SetLastError = true)]
        public static extern int ReleaseDC(HWND hWnd, HDC hDC);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern SafeHHOOK SetWindowsHookEx(HookType idHook, HookProc lpfn, HINSTANCE hmod, int dwThreadId);

        /// <summary>Removes a hook; the handle is invalid afterwards.</summary>
        public static bool UnhookWindowsHookEx(SafeHHOOK hhk)
        {
            if (hhk == null || hhk.IsClosed || hhk.IsInvalid)
            {
                return false;
            }
            var removed = NativeUnhookWindowsHookEx(hhk.DangerousGetHandle());
            if (removed)
            {
                hhk.SetHandleAsInvalid();
            }
            return removed;
        }

        [DllImport(Lib, SetLastError = true)]
        public static extern IntPtr CallNextHookEx(SafeHHOOK hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool RegisterHotKey(HWND hWnd, int id, HotKeyModifiers fsModifiers, uint vk);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnregisterHotKey(HWND hWnd, int id);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern HWND FindWindowEx(HWND hWndParent, HWND hWndChildAfter, string lpszClass, string lpszWindow);

        [DllImport(Lib, SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(HWND hWnd, out uint lpdwProcessId);

        [DllImport(Lib, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool EnumChildWindows(HWND hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport(Lib, SetLastError = true, CharSet = CharSet.Auto)]
        public static extern int GetClassName(HWND hWnd, StringBuilder lpClassName, int nMaxCount);

        [DllImport(Lib, SetLastError = true)]
        public static extern HWND GetParent(HWND hWnd);

        [DllImport(Lib, SetLastError = true)]
        public static extern HWND SetParent(HWND hWndChild, HWND hWndNewParent);

        /// <summary>Sets a value of a window; returns the previous one.</summary>
        public static IntPtr SetWindowLong(HWND hWnd, WindowLongFlags nIndex, IntPtr dwNewLong)
        {
            return IntPtr.Size == 8
                ? NativeSetWindowLongPtr(hWnd, nIndex, dwNewLong)
                : new IntPtr(NativeSetWindowLong(hWnd, nIndex, dwNewLong.ToInt32()));
        }

        [DllImport(Lib, EntryPoint = "SetWindowLongPtrW", SetLastError = true)]
        private static extern IntPtr NativeSetWindowLongPtr(HWND hWnd, WindowLongFlags nIndex, IntPtr dwNewLong);

        [DllImport(Lib, EntryPoint = "SetWindowLongW", SetLastError = true)]
        private static extern int NativeSetWindowLong(HWND hWnd, WindowLongFlags nIndex, int dwNewLong);

        [DllImport(Lib, EntryPoint = "UnhookWindowsHookEx", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool NativeUnhookWindowsHookEx(IntPtr hhk);
    }
}
