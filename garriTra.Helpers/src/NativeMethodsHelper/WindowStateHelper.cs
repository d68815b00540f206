using System;

namespace garriTra.Helpers.NativeMethodsHelper
{
    /// <summary>
    /// Windows事件通知机制的回调函数
    /// </summary>
    /// <param name="hWinEventHook"></param>
    /// <param name="eventType"></param>
    /// <param name="idHWnd"></param>
    /// <param name="idObject"></param>
    /// <param name="idChild"></param>
    /// <param name="dwEventThread"></param>
    /// <param name="dwmsEventTime"></param>
    public delegate void WinEventDelegate(
    IntPtr hWinEventHook,
    uint eventType,
    IntPtr idHWnd,
    int idObject,
    int idChild,
    uint dwEventThread,
    uint dwmsEventTime);
}
