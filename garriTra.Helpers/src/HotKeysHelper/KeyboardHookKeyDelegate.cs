/*
 * Signature for a low-level keyboard hook callback taking a code and two pointer-sized arguments.
 */
using System;

namespace garriTra.Helpers.HotKeysHelper
{
    public delegate int LowLevelKeyboardProc (int nCode, IntPtr wParam, IntPtr lParam);
}
