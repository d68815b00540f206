/*
 * Declares the user32, gdi32, imm32 and kernel32 entry points the control uses for window
 * subclassing, painting, layered windows, focus, mouse capture and IME placement, and wraps the
 * window-long calls so one method serves 32-bit and 64-bit processes. It also converts text
 * between managed strings and null-terminated UTF-8 buffers, including strings read through
 * MiniblinkApi.WkeGetString. The remaining helpers translate WinForms mouse buttons, modifier keys
 * and cursor kinds into Wke enums, and pick fixed bit masks out of Win32 message parameters. The
 * class holds no state, but ToUtf8Ptr hands out unmanaged memory that nothing in this class
 * releases.
 */
namespace Miniblink.Core
{
    using Miniblink.Events;
    using System;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Miniblink方法扩展
    /// </summary>
    public static class MiniblinkExtensions
    {
        #region win32 Methods
        /// <summary>
        /// GetWindowLongPtr is exported by user32 only on 64-bit Windows, so a 32-bit process must
        /// use GetWindowLongW instead. Callers go through GetWindowLong, which picks one of these
        /// two by pointer size.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = false, EntryPoint = "GetWindowLongW")]
        private static extern IntPtr GetWindowLong86(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = false, EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLong64(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetWindowLongW")]
        private static extern IntPtr SetWindowLong86(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLong64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        /// <summary>
        /// The Delegate overloads let the marshaler pass a native function pointer for a managed
        /// callback, as when a window procedure is installed. The caller must keep that delegate
        /// referenced for as long as it is installed, because the native pointer does not keep it
        /// alive.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetWindowLongW")]
        private static extern IntPtr SetWindowLong86(IntPtr hWnd, int nIndex, Delegate dwNewLong);

        [DllImport("user32.dll", CharSet = CharSet.Auto, EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLong64(IntPtr hWnd, int nIndex, Delegate dwNewLong);

        /// <summary>
        /// Passes a message on to the earlier window procedure, whose pointer is the value
        /// SetWindowLong returned when the new procedure was installed.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "CallWindowProcW")]
        internal static extern IntPtr CallWindowProc(IntPtr lpPrevWndFunc, IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetClientRect")]
        internal static extern int GetClientRect(IntPtr hWnd, ref WinRect lpRect);

        [DllImport("user32.dll", EntryPoint = "BeginPaint")]
        internal static extern IntPtr BeginPaint(IntPtr hWnd, ref WinPaint lpPaint);

        [DllImport("user32.dll", EntryPoint = "IntersectRect")]
        internal static extern int IntersectRect(ref WinRect lpDestRect, ref WinRect lpSrc1Rect, ref WinRect lpSrc2Rect);

        [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
        internal static extern int BitBlt(
            IntPtr hDestDc, int x, int y, int nWidth, int nHeight, IntPtr hSrcDc, int xSrc, int ySrc,
            int dwRop);

        [DllImport("user32.dll", EntryPoint = "EndPaint")]
        internal static extern int EndPaint(IntPtr hWnd, ref WinPaint lpPaint);

        [DllImport("user32.dll", EntryPoint = "GetFocus")]
        internal static extern IntPtr GetFocus();

        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        internal static extern IntPtr SetFocus(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "SetCapture")]
        internal static extern int SetCapture(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        internal static extern int ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "ScreenToClient")]
        internal static extern int ScreenToClient(IntPtr hWnd, ref WinPoint lpPoint);

        [DllImport("imm32.dll", EntryPoint = "ImmGetContext")]
        internal static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("imm32.dll", EntryPoint = "ImmSetCompositionWindow")]
        internal static extern int ImmSetCompositionWindow(IntPtr himc, ref WinCompositionForm lpCompositionForm);

        [DllImport("imm32.dll", EntryPoint = "ImmReleaseContext")]
        internal static extern int ImmReleaseContext(IntPtr hWnd, IntPtr himc);

        [DllImport("user32.dll", EntryPoint = "DefWindowProcA")]
        internal static extern IntPtr DefWindowProc(IntPtr hWnd, uint wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        internal static extern int GetWindowRect(IntPtr hWnd, ref WinRect lpRect);

        [DllImport("user32.dll", EntryPoint = "OffsetRect")]
        internal static extern int OffsetRect(ref WinRect lpRect, int x, int y);

        [DllImport("gdi32.dll", EntryPoint = "GetCurrentObject")]
        internal static extern IntPtr GetCurrentObject(IntPtr hdc, int uObjectType);

        [DllImport("gdi32.dll", EntryPoint = "GetObjectW")]
        internal static extern int GetObject(IntPtr hObject, int nCount, ref WinBitmap lpObject);

        [DllImport("user32.dll", EntryPoint = "GetDC")]
        internal static extern IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// pptDst is an IntPtr rather than a ref struct, so a caller can pass IntPtr.Zero instead
        /// of a destination point.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "UpdateLayeredWindow")]
        internal static extern int UpdateLayeredWindow(
            IntPtr hWnd,
            IntPtr hdcDst,
            IntPtr pptDst,
            ref WinSize psize,
            IntPtr hdcSrc,
            ref WinPoint pptSrc,
            int crKey,
            ref WinBlendFunction pBlend,
            int dwFlags);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
        internal static extern IntPtr CreateCompatibleDC(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap")]
        internal static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        internal static extern int DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        internal static extern int DeleteDC(IntPtr hdc);

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        internal static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

        [DllImport("user32.dll", EntryPoint = "InvalidateRect")]
        internal static extern int InvalidateRect(IntPtr hWnd, ref WinRect lpRect, bool bErase);

        /// <summary>
        /// lstrlenA counts bytes up to the first zero byte, not characters. That makes it give the
        /// byte length of a UTF-8 buffer, which ToUtf8String depends on.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "lstrlenA", CharSet = CharSet.Ansi)]
        internal static extern int GetLpStringLength(IntPtr lpString);
        #endregion
        /// <summary>
        /// This tests the bitness of the process, not of Windows. A 32-bit process on 64-bit
        /// Windows returns false and so takes the 32-bit entry points.
        /// </summary>
        public static bool IsWin64()
        {
            return IntPtr.Size == 8;
        }

        internal static IntPtr GetWindowLong(IntPtr hWnd, int nIndex)
        {
            return IsWin64() ? GetWindowLong64(hWnd, nIndex) : GetWindowLong86(hWnd, nIndex);
        }

        internal static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, IntPtr dwNewLong)
        {
            // The 32-bit path narrows the value with ToInt32. In a 32-bit process an IntPtr is
            // four bytes, so no bits are lost.
            return IsWin64() ? SetWindowLong64(hWnd, nIndex, dwNewLong) : SetWindowLong86(hWnd, nIndex, dwNewLong.ToInt32());
        }

        internal static IntPtr SetWindowLong(IntPtr hWnd, int nIndex, Delegate dwNewLong)
        {
            return IsWin64() ? SetWindowLong64(hWnd, nIndex, dwNewLong) : SetWindowLong86(hWnd, nIndex, dwNewLong);
        }

        /// <summary>
        /// Keeps the low 16 bits as an unsigned value. For example, 0x00320064 gives 0x64 = 100,
        /// and 0xFFFF gives 65535 rather than -1.
        /// </summary>
        public static int LoWord(IntPtr dword)
        {
            return (int)(dword.ToInt64() & 0xffff);
        }

        public static int HiWord(IntPtr dword)
        {
            // Shifts right by 16 without masking, then the int cast keeps the low 32 bits of the
            // shifted value. For example, 0x00320064 gives 0x32 = 50.
            return (int)(dword.ToInt64() >> 16);
        }

        /// <summary>
        /// Splits a packed parameter into its two 16-bit halves, using the same rules as LoWord and
        /// HiWord.
        /// </summary>
        internal static void ParseDword(IntPtr lParam, out int loWord, out int hiWord)
        {
            loWord = LoWord(lParam);
            hiWord = HiWord(lParam);
        }

        /// <summary>
        /// The pointer is a wke string handle, not text. WkeGetString turns it into a UTF-8 buffer,
        /// which is then decoded. A zero handle or a zero buffer both give string.Empty, so callers
        /// never receive null.
        /// </summary>
        public static string ToWkeUft8String(this IntPtr ptr)
        {
            if (ptr == IntPtr.Zero)
            {
                return string.Empty;
            }

            var wkeUtf8Ptr = MiniblinkApi.WkeGetString(ptr);
            if (wkeUtf8Ptr == IntPtr.Zero)
            {
                return string.Empty;
            }

            return wkeUtf8Ptr.ToUtf8String();
        }

        internal static string ToUtf8String(this IntPtr utf8)
        {
            if (utf8 == IntPtr.Zero)
            {
                return string.Empty;
            }

            // The length is a byte count. For example, "é" is stored as two UTF-8 bytes, so len is
            // 2 and exactly those bytes are copied before decoding.
            var len = GetLpStringLength(utf8);
            var bytes = new byte[len];
            Marshal.Copy(utf8, bytes, 0, len);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Builds a zero-terminated UTF-8 copy of the string in unmanaged memory. The caller owns
        /// that memory and must free it with Marshal.FreeHGlobal.
        /// </summary>
        internal static IntPtr ToUtf8Ptr(this string str)
        {
            var utf8Ptr = IntPtr.Zero;
            // A null or empty string yields IntPtr.Zero, not a pointer to an empty buffer, so
            // callers must accept a zero pointer.
            if (string.IsNullOrEmpty(str))
            {
                return utf8Ptr;
            }

            var bytes = Encoding.UTF8.GetBytes(str);
            // One extra byte holds the terminator. For example, "ab" encodes to 2 bytes, so 3
            // bytes are allocated and offset 2 is set to zero.
            utf8Ptr = Marshal.AllocHGlobal(bytes.Length + 1);
            Marshal.Copy(bytes, 0, utf8Ptr, bytes.Length);
            Marshal.WriteByte(utf8Ptr, bytes.Length, 0x0);
            return utf8Ptr;
        }

        /// <summary>
        /// ORs together one Wke flag for each pressed button among left, right and middle, and for
        /// the Shift and Control modifiers. Any other button or key adds nothing, so the result is
        /// 0 when none of these are present.
        /// </summary>
        internal static WkeMouseFlags MapToWkeMouseFlags(MouseButtons mouseButtons, Keys keys)
        {
            var wkeMouseFlags = (WkeMouseFlags)0x0;
            if (mouseButtons.HasFlag(MouseButtons.Left))
            {
                wkeMouseFlags |= WkeMouseFlags.LButton;
            }

            if (mouseButtons.HasFlag(MouseButtons.Right))
            {
                wkeMouseFlags |= WkeMouseFlags.RButton;
            }

            if (mouseButtons.HasFlag(MouseButtons.Middle))
            {
                wkeMouseFlags |= WkeMouseFlags.MButton;
            }

            // HasFlag tests the bits of the modifier value, so keys is expected to carry modifier
            // bits, such as Control.ModifierKeys or the Modifiers of a key event.
            if (keys.HasFlag(Keys.Shift))
            {
                wkeMouseFlags |= WkeMouseFlags.Shift;
            }

            if (keys.HasFlag(Keys.Control))
            {
                wkeMouseFlags |= WkeMouseFlags.Control;
            }

            return wkeMouseFlags;
        }

        /// <summary>
        /// Each pressed button ORs in its own button-down message. XButton1 and XButton2 add
        /// nothing, so a press of those alone maps to 0.
        /// </summary>
        internal static WkeMouseMsg MapMouseDownToWkeMouseMsg(this MouseButtons mouseButtons)
        {
            var wkeMouseFlags = (WkeMouseMsg)0x0;
            if (mouseButtons.HasFlag(MouseButtons.Left))
            {
                wkeMouseFlags |= WkeMouseMsg.LButtonDown;
            }

            if (mouseButtons.HasFlag(MouseButtons.Middle))
            {
                wkeMouseFlags |= WkeMouseMsg.MButtonDown;
            }

            if (mouseButtons.HasFlag(MouseButtons.Right))
            {
                wkeMouseFlags |= WkeMouseMsg.RButtonDown;
            }

            return wkeMouseFlags;
        }

        /// <summary>
        /// Works like MapMouseDownToWkeMouseMsg but produces the button-up messages. Unmapped
        /// buttons again give 0.
        /// </summary>
        internal static WkeMouseMsg MapMouseUpToWkeMouseMsg(this MouseButtons mouseButtons)
        {
            var wkeMouseFlags = (WkeMouseMsg)0x0;
            if (mouseButtons.HasFlag(MouseButtons.Left))
            {
                wkeMouseFlags |= WkeMouseMsg.LButtonUp;
            }

            if (mouseButtons.HasFlag(MouseButtons.Middle))
            {
                wkeMouseFlags |= WkeMouseMsg.MButtonUp;
            }

            if (mouseButtons.HasFlag(MouseButtons.Right))
            {
                wkeMouseFlags |= WkeMouseMsg.RButtonUp;
            }

            return wkeMouseFlags;
        }

        /// <summary>
        /// Maps each button to its double-click message, not to a down or up message.
        /// </summary>
        internal static WkeMouseMsg MapMouseClickToWkeMouseMsg(this MouseButtons mouseButtons)
        {
            var wkeMouseFlags = (WkeMouseMsg)0x0;
            if (mouseButtons.HasFlag(MouseButtons.Left))
            {
                wkeMouseFlags |= WkeMouseMsg.LButtonDblClk;
            }

            if (mouseButtons.HasFlag(MouseButtons.Middle))
            {
                wkeMouseFlags |= WkeMouseMsg.MButtonDblClk;
            }

            if (mouseButtons.HasFlag(MouseButtons.Right))
            {
                wkeMouseFlags |= WkeMouseMsg.RButtonDblClk;
            }

            return wkeMouseFlags;
        }

        /// <summary>
        /// Wke cursor kinds are folded into the smaller WinForms cursor set. Opposite edges share
        /// one cursor, so East and West both give SizeWE. The two diagonal two-way kinds give
        /// SizeAll. Column resize, row resize and any unlisted value fall back to Cursors.Default.
        /// </summary>
        internal static Cursor MapWkeCursorInfoTypeToCursor(this WkeCursorInfoType cursorInfoType)
        {
            Cursor cursor;
            switch (cursorInfoType)
            {
                case WkeCursorInfoType.Pointer:
                    cursor = Cursors.Default;
                    break;

                case WkeCursorInfoType.Cross:
                    cursor = Cursors.Cross;
                    break;

                case WkeCursorInfoType.Hand:
                    cursor = Cursors.Hand;
                    break;

                case WkeCursorInfoType.IBeam:
                    cursor = Cursors.IBeam;
                    break;

                case WkeCursorInfoType.Wait:
                    cursor = Cursors.WaitCursor;
                    break;

                case WkeCursorInfoType.Help:
                    cursor = Cursors.Help;
                    break;

                case WkeCursorInfoType.EastResize:
                    cursor = Cursors.SizeWE;
                    break;

                case WkeCursorInfoType.NorthResize:
                    cursor = Cursors.SizeNS;
                    break;

                case WkeCursorInfoType.NorthEastResize:
                    cursor = Cursors.SizeNESW;
                    break;

                case WkeCursorInfoType.NorthWestResize:
                    cursor = Cursors.SizeNWSE;
                    break;

                case WkeCursorInfoType.SouthResize:
                    cursor = Cursors.SizeNS;
                    break;

                case WkeCursorInfoType.SouthEastResize:
                    cursor = Cursors.SizeNWSE;
                    break;

                case WkeCursorInfoType.SouthWestResize:
                    cursor = Cursors.SizeNESW;
                    break;

                case WkeCursorInfoType.WestResize:
                    cursor = Cursors.SizeWE;
                    break;

                case WkeCursorInfoType.NorthSouthResize:
                    cursor = Cursors.SizeNS;
                    break;

                case WkeCursorInfoType.EastWestResize:
                    cursor = Cursors.SizeWE;
                    break;

                case WkeCursorInfoType.NorthEastSouthWestResize:
                    cursor = Cursors.SizeAll;
                    break;

                case WkeCursorInfoType.NorthWestSouthEastResize:
                    cursor = Cursors.SizeAll;
                    break;

                case WkeCursorInfoType.ColumnResize:
                    cursor = Cursors.Default;
                    break;

                case WkeCursorInfoType.RowResize:
                    cursor = Cursors.Default;
                    break;

                default:
                    cursor = Cursors.Default;
                    break;
            }

            return cursor;
        }

        /// <summary>
        /// Keeps only bits 14 and 8 of the high word of lParam, which are bits 30 and 24 of lParam
        /// itself, and drops every other bit. For example, lParam 0x41000001 has high word 0x4100,
        /// so the result is 16384 | 256 = 16640.
        /// </summary>
        internal static uint GetKeyFlags(IntPtr lParam)
        {
            uint num = 0u;
            if ((HiWord(lParam) & 16384) != 0)
            {
                num |= 16384u;
            }

            if ((HiWord(lParam) & 256) != 0)
            {
                num |= 256u;
            }

            return num;
        }

        /// <summary>
        /// Copies only bits 1, 2, 4, 8 and 16 of wParam into the result and discards all higher
        /// bits. For example, wParam 0x29 gives 0x09, since bit 32 is dropped while bits 8 and 1
        /// are kept.
        /// </summary>
        internal static uint GetMouseFlags(IntPtr wParam)
        {
            uint num = 0u;
            if ((wParam.ToInt64() & 8) != 0)
            {
                num |= 8u;
            }

            if ((wParam.ToInt64() & 4) != 0)
            {
                num |= 4u;
            }

            if ((wParam.ToInt64() & 1) != 0)
            {
                num |= 1u;
            }

            if ((wParam.ToInt64() & 16) != 0)
            {
                num |= 16u;
            }

            if ((wParam.ToInt64() & 2) != 0)
            {
                num |= 2u;
            }

            return num;
        }
    }
}
