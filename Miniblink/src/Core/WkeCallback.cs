using System;
using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    // Callbacks the engine calls back into, in the engine's own shapes (wke.h). All are Cdecl;
    // whoever registers one keeps a reference to the delegate for as long as it stays registered,
    // or the collector frees the thunk under the engine. A native bool answer is one byte (I1).
    // Engine strings (wkeString) arrive as handles, utf8 text as raw pointers: both are IntPtr.

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeTitleChangedCallback(IntPtr webView, IntPtr param, IntPtr title);

    /// <summary>
    /// url is an engine string handle, read during the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeMouseOverUrlChangedCallback(IntPtr webView, IntPtr param, IntPtr url);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeUrlChangedCallback(IntPtr webView, IntPtr param, IntPtr url);

    /// <summary>
    /// Same as WkeUrlChangedCallback, plus frameId to tell which frame changed its URL.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeUrlChangedCallback2(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr url);

    /// <summary>
    /// hdc is the engine's device context; x and y give the origin and cx and cy the size of the
    /// updated area.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkePaintUpdatedCallback(IntPtr webView, IntPtr param, IntPtr hdc, int x, int y, int cx, int cy);

    /// <summary>
    /// r is a pointer to the updated rectangle, not the rectangle itself; width and height describe
    /// the buffer.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkePaintBitUpdatedCallback(IntPtr webView, IntPtr param, IntPtr buffer, IntPtr r, int width, int height);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeAlertBoxCallback(IntPtr webView, IntPtr param, IntPtr message);

    /// <summary>
    /// The byte-sized bool answer goes back to the engine as the page's confirm result.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkeConfirmBoxCallback(IntPtr webView, IntPtr param, IntPtr message);

    /// <summary>
    /// defaultResult and result both arrive as engine string handles.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkePromptBoxCallback(IntPtr webView, IntPtr param, IntPtr message, IntPtr defaultResult, IntPtr result);

    /// <summary>
    /// Answers true to let the navigation go on, false to stop it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkeNavigationCallback(IntPtr webView, IntPtr param, WkeNavigationType navigationType, IntPtr url);

    /// <summary>
    /// Answers the view the new page opens in, or IntPtr.Zero to open none.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate IntPtr WkeCreateViewCallback(IntPtr webView, IntPtr param, WkeNavigationType navigationType, IntPtr url, IntPtr windowFeatures);

    /// <summary>
    /// No frame id, so loads in different frames cannot be told apart here; the second form adds
    /// one.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeDocumentReadyCallback(IntPtr webView, IntPtr param);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeDocumentReady2Callback(IntPtr webView, IntPtr param, IntPtr frameId);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnShowDevToolsCallback(IntPtr webView, IntPtr param);

    /// <summary>
    /// startup is a pointer to a native structure passed through untouched.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeNodeOnCreateProcessCallback(IntPtr webView, IntPtr param, IntPtr applicationPath, IntPtr arguments, IntPtr startup);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnPluginFindCallback(IntPtr webView, IntPtr param, IntPtr mime, IntPtr initializeFunc, IntPtr getEntryPointsFunc, IntPtr shutdownFunc);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnPrintCallback(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr printParams);

    /// <summary>
    /// size is the byte count at data.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnScreenShot(IntPtr webView, IntPtr param, IntPtr data, int size);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeWillMediaLoadCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr info);

    /// <summary>
    /// mask is a flag set over WkeWebDragOperation, marshaled as uint to match its backing type.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeStartDraggingCallback(IntPtr webView, IntPtr param, IntPtr frame, IntPtr data, WkeWebDragOperation mask, IntPtr image, IntPtr dragImageOffset);

    /// <summary>
    /// hWnd and param come back exactly as they were handed to the post-task call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeUiThreadRunCallback(IntPtr hWnd, IntPtr param);

    /// <summary>
    /// callback arrives as a native function pointer; the engine calls it later on its UI thread.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate int WkeUiThreadPostTaskCallback(IntPtr hWnd, WkeUiThreadRunCallback callback, IntPtr param);

    /// <summary>
    /// type is marshaled as a native int, so WkeOtherLoadType values must match the engine's.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnOtherLoadCallback(IntPtr webView, IntPtr param, WkeOtherLoadType type, IntPtr info);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnContextMenuItemClickCallback(IntPtr webView, IntPtr param, WkeOnContextMenuItemClickType type, WkeOnContextMenuItemClickStep step, IntPtr frameId, IntPtr info);

    /// <summary>
    /// failedReason is a string handle; result is one of Succeeded, Failed or Canceled.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeLoadingFinishCallback(IntPtr webView, IntPtr param, IntPtr url, WkeLoadingResult result, IntPtr failedReason);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkeDownloadCallback(IntPtr webView, IntPtr param, IntPtr url);

    /// <summary>
    /// expectedContentLength is a 32-bit int, so it cannot hold a length above 2,147,483,647 bytes.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate WkeDownloadOpt WkeDownload2Callback(IntPtr webView, IntPtr param, int expectedContentLength, IntPtr url, IntPtr mime, IntPtr disposition, IntPtr job, IntPtr dataBind);

    /// <summary>
    /// sourceLine is unsigned; level uses WkeConsoleLevel, which starts at 1.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeConsoleCallback(IntPtr webView, IntPtr param, WkeConsoleLevel level, IntPtr message, IntPtr sourceName, uint sourceLine, IntPtr stackTrace);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnCallUiThread(IntPtr webView, IntPtr paramOnInThread);

    /// <summary>
    /// func is marshaled to a function pointer; the delegate must stay referenced until the engine
    /// has called it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeCallUiThread(IntPtr webView, WkeOnCallUiThread func, IntPtr param);

    /// <summary>
    /// Answers true when the handler has dealt with the request itself.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkeLoadUrlBeginCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr job);

    /// <summary>
    /// len is the byte count at buf; copy the bytes out before keeping them.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeLoadUrlEndCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr job, IntPtr buf, int len);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeLoadUrlFailCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr job);

    /// <summary>
    /// worldId and extensionGroup are native ints passed as they are.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeDidCreateScriptContextCallback(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr context, int extensionGroup, int worldId);

    /// <summary>
    /// Pairs with WkeDidCreateScriptContextCallback for the same frameId and context.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeWillReleaseScriptContextCallback(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr context, int worldId);

    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkeNetResponseCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr job);

    /// <summary>
    /// buf is a raw pointer to the favicon data.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeOnNetGetFaviconCallback(IntPtr webView, IntPtr param, IntPtr url, IntPtr buf);

    /// <summary>
    /// Answers true to let the window close.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    [return: MarshalAs(UnmanagedType.I1)]
    public delegate bool WkeWindowClosingCallback(IntPtr webWindow, IntPtr param);

    /// <summary>
    /// rects points to rectCount rectangles laid out one after another.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate void WkeDraggableRegionsChangedCallback(IntPtr webView, IntPtr param, IntPtr rects, int rectCount);

    /// <summary>
    /// A script-bound native function; the answer is a script value of the same width the
    /// JsValue imports use.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate ushort WkeJsNativeFunction(IntPtr es, IntPtr param);
}
