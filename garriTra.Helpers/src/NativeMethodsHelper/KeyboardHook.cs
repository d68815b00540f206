using System;

namespace garriTra.Helpers.NativeMethodsHelper
{
    /// <summary>
    /// 钩子回调函数
    /// </summary>
    public delegate int LowLevelKeyboardProc(int nCode, IntPtr wParam, IntPtr lParam);
}
