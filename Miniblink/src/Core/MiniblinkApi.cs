/*
 * Exposes the native engine in node.dll to managed code as static extern methods, covering view
 * lifecycle and state, input, navigation, cookies, engine strings, network job hooks, windows,
 * drag and drop, printing and script values. The only managed logic is the static constructor. It
 * stores the assembly folder in RootFolder and points the DLL search path at its x64 or x86
 * subfolder, so node.dll resolves from there when the first extern binds. Native objects travel as
 * IntPtr handles and script values as UInt16. A caller therefore carries the handle returned by a
 * creating call, such as WkeCreateWebView, WkeCreateString or WkeCreateWebWindow, into every later
 * call on that object. Registration functions hand delegates to native code, so their lifetime is
 * the caller's responsibility.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Declarations for the native engine exported by node.dll. Every entry point is bound lazily
    /// on its first call, and the static constructor below runs before any of them is bound.
    /// </summary>
    internal static class MiniblinkApi
    {
        /// <summary>
        /// Assigned once in the static constructor and read-only after that. It holds the folder of
        /// this assembly, without the architecture subfolder.
        /// </summary>
        public static readonly string RootFolder;

        /// <summary>
        /// SetLastError lets a caller read the Win32 error code through Marshal.GetLastWin32Error
        /// after a failed call. The explicit LPWStr passes the path as UTF-16 whatever CharSet
        /// resolves to.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "SetDllDirectory", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetDllDirectory([MarshalAs(UnmanagedType.LPWStr)] string path);

        /// <summary>
        /// This must stay a const because attribute arguments need compile-time constants. A plain
        /// file name leaves the lookup to the loader search order, which the static constructor
        /// extends.
        /// </summary>
        public const string NodeDllName = "node.dll";

        #region Common

        /// <summary>
        /// Every import here uses Cdecl to match the native exports. On x86 a mismatched convention
        /// unbalances the stack, while x64 has a single convention, so a mistake may only surface
        /// in 32-bit builds.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeShutdown", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeShutdown();

        /// <summary>
        /// Takes no handle, so it cannot be aimed at one view; CharSet has no effect because
        /// nothing textual is marshalled.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeShutdownForDebug", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeShutdownForDebug();

        /// <summary>
        /// The result arrives as a raw 32-bit unsigned number, and nothing in this class splits it
        /// into parts.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeVersion", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint WkeVersion();

        /// <summary>
        /// CharSet does not influence an IntPtr return, so this declaration does not fix whether
        /// the text behind the pointer is narrow or wide.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeVersionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeVersionString();

        #endregion Common

        #region WkeWebView

        /// <summary>
        /// The interval is a 16-bit unsigned value, so at most 65535 seconds can be passed.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGC", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeGc(IntPtr webView, ushort intervalSec);

        /// <summary>
        /// Same ushort interval as WkeGc. A larger int needs a cast, and an unchecked cast wraps:
        /// 70000 becomes 70000 - 65536 = 4464.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetResourceGc", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetResourceGc(IntPtr webView, ushort intervalSec);

        /// <summary>
        /// The getter returns a raw pointer while WkeSetWebViewName takes a managed string, so
        /// reading the name back needs manual decoding.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeWebViewName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeWebViewName(IntPtr webView);

        /// <summary>
        /// CharSet.Unicode sends the name as UTF-16. A null managed string is passed as a null
        /// pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetWebViewName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetWebViewName(IntPtr webView, string name);

        /// <summary>
        /// One of three separate load-state queries declared here together. A caller that wants to
        /// tell the outcome apart reads the failed and complete queries individually.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoaded", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoaded(IntPtr webView);

        /// <summary>
        /// Returns a plain snapshot of the flag at call time. Nothing in the declaration waits for
        /// loading to end.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoadFailed", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoadFailed(IntPtr webView);

        /// <summary>
        /// Takes only the view handle. Its result is independent of the loading callbacks
        /// registered further down.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoadComplete", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoadComplete(IntPtr webView);

        /// <summary>
        /// Functions that return IntPtr instead of string hand back the raw native pointer. The
        /// caller decodes it with Marshal.PtrToStringAnsi or PtrToStringUni as the function's
        /// encoding requires, and nothing here frees it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetSource", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetSource(IntPtr webView);

        /// <summary>
        /// CharSet.Ansi is inert here, because the only other argument is a handle and the result
        /// is an IntPtr.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeTitle", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeTitle(IntPtr webView);

        /// <summary>
        /// CharSet.Auto resolves to Unicode on Windows, but no string is marshalled, so the setting
        /// changes nothing for this call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeTitleW", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeTitleW(IntPtr webView);

        /// <summary>
        /// Returned as a signed int; the declaration neither clamps nor validates it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeWidth(IntPtr webView);

        /// <summary>
        /// Same shape as WkeWidth; the value comes straight from native code.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeHeight", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeHeight(IntPtr webView);

        /// <summary>
        /// Signed int result. A caller comparing it with WkeWidth does so in managed code.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeContentsWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeContentsWidth(IntPtr webView);

        /// <summary>
        /// Paired with WkeContentsWidth; both read the same handle and return signed ints.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeContentsHeight", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeContentsHeight(IntPtr webView);

        /// <summary>
        /// Returns void, so whether anything was selected cannot be learned from this call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSelectAll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSelectAll(IntPtr webView);

        /// <summary>
        /// No result is returned; the clipboard content has to be checked by other means if it
        /// matters.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCopy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeCopy(IntPtr webView);

        /// <summary>
        /// Void like the other editing commands, so a failed cut is not reported back.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCut", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeCut(IntPtr webView);

        /// <summary>
        /// Takes only the view; what gets pasted comes from outside this call, not from an
        /// argument.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePaste", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePaste(IntPtr webView);

        /// <summary>
        /// No return value to signal whether a selection existed to delete.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDelete", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDelete(IntPtr webView);

        /// <summary>
        /// Same signature as WkeIsCookieEnabled further down; both return a marshalled BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCookieEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeCookieEnabled(IntPtr webView);

        /// <summary>
        /// A 32-bit float return. WkeSetMediaVolume takes the same float width for the other
        /// direction.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeMediaVolume", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern float WkeMediaVolume(IntPtr webView);

        /// <summary>
        /// A bool return is marshalled as a 4-byte Win32 BOOL by default, so any nonzero native
        /// result reads as true.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeMouseEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeMouseEvent(IntPtr webView, uint message, int x, int y, uint flags);

        /// <summary>
        /// Coordinates are signed ints, so positions left of or above the origin pass through as
        /// negatives.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeContextMenuEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeContextMenuEvent(IntPtr webView, int x, int y, uint flags);

        /// <summary>
        /// delta is signed, so both wheel directions reach native code unchanged; flags is
        /// unsigned.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeMouseWheel", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeMouseWheel(IntPtr webView, int x, int y, int delta, uint flags);

        /// <summary>
        /// systemKey is declared as int here. The wkeFire*Event forms further down take it as bool
        /// marshalled as a 4-byte BOOL, so both pass the same width.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeKeyUp", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeKeyUp(IntPtr webView, uint virtualKeyCode, uint flags, int systemKey);

        /// <summary>
        /// systemKey is a plain int, so any value is forwarded as given; nothing normalises it to 0
        /// or 1.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeKeyDown", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeKeyDown(IntPtr webView, uint virtualKeyCode, uint flags, int systemKey);

        /// <summary>
        /// Same argument order as WkeKeyUp and WkeKeyDown: view, key code, flags, systemKey.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeKeyPress", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeKeyPress(IntPtr webView, uint virtualKeyCode, uint flags, int systemKey);

        /// <summary>
        /// Void call on the view handle; focus state is not returned.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFocus", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeFocus(IntPtr webView);

        /// <summary>
        /// Counterpart of WkeFocus with the same single-handle signature.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUnfocus", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeUnfocus(IntPtr webView);

        /// <summary>
        /// The rectangle is returned by value, so the field layout of WkeRect must match the native
        /// structure exactly.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetCaret", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern WkeRect WkeGetCaret(IntPtr webView);

        /// <summary>
        /// Single-handle void call; there is no result to check.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeAwaken", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeAwaken(IntPtr webView);

        /// <summary>
        /// Float return like WkeGetZoomFactor further down.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeZoomFactor", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern float WkeZoomFactor(IntPtr webView);

        /// <summary>
        /// handler is forwarded as a bare address. If it refers to managed data, the caller
        /// allocates it unmanaged or pins it, because nothing is pinned behind an IntPtr.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetClientHandler", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetClientHandler(IntPtr webView, IntPtr handler);

        /// <summary>
        /// Returns an untyped pointer; how to interpret it depends on what the caller earlier
        /// passed to WkeSetClientHandler.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetClientHandler", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetClientHandler(IntPtr webView);

        #endregion WkeWebView

        #region WkeString

        /// <summary>
        /// The argument is a native string handle created by the engine, not a managed string.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeToString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeToString(IntPtr wkeString);

        /// <summary>
        /// Takes the same native string handle as WkeToString. Only the form of the returned text
        /// pointer differs between the two.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeToStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeToStringW(IntPtr wkeString);

        #endregion WkeString

        #region JsValue

        /// <summary>
        /// The JS value and engine functions in this file carry a value as a UInt16. The declared
        /// width must stay the same in every function that takes or returns one; otherwise
        /// arguments are passed at mismatched sizes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsToString(IntPtr es, UInt16 v);

        /// <summary>
        /// Same (es, v) arguments as JsToString; v must be a UInt16 obtained from one of the js
        /// functions here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsToStringW(IntPtr es, UInt16 v);

        #endregion JsValue

        #region Remove/Old
        /// <summary>
        /// Functions in this region take settings and other structures as IntPtr. The caller
        /// marshals a matching layout into unmanaged memory and keeps it valid for the whole call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeConfigure", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeConfigure(IntPtr settings);

        /// <summary>
        /// A parameterless BOOL query. It can be checked before WkeInitialize so the engine is not
        /// set up twice.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsInitialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsInitialize();

        /// <summary>
        /// Takes no settings. Configuration goes through the separate pointer-based WkeConfigure
        /// above.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeInitialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeInitialize();

        /// <summary>
        /// Per-view counterpart of WkeConfigure. The settings block is a caller-built layout passed
        /// by address.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetViewSettings", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetViewSettings(IntPtr webView, IntPtr settings);

        /// <summary>
        /// debugString and param are both raw addresses, so the caller allocates and frees the text
        /// and any parameter data itself.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetDebugConfig", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetDebugConfig(IntPtr webView, IntPtr debugString, IntPtr param);

        /// <summary>
        /// Returns a pointer that the caller decodes. debugString is the same kind of raw address
        /// as in WkeSetDebugConfig.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetDebugConfig", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetDebugConfig(IntPtr webView, IntPtr debugString);

        /// <summary>
        /// Takes no arguments and returns nothing, so any failure is invisible to the caller.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFinalize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeFinalize();

        /// <summary>
        /// A parameterless void call. It has to be invoked from whatever loop the caller runs.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUpdate", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeUpdate();

        /// <summary>
        /// Same shape as WkeVersion, a raw unsigned 32-bit result.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetVersion", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint WkeGetVersion();

        /// <summary>
        /// Same shape as WkeVersionString; the returned text pointer is decoded by the caller.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetVersionString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetVersionString();

        /// <summary>
        /// The returned IntPtr is the handle that every webView parameter in this class takes. The
        /// same value is later handed to WkeDestroyWebView.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateWebView", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateWebView();

        /// <summary>
        /// Nothing in managed code tracks the handle after this call. WkeIsWebViewValid and
        /// WkeIsWebViewAlive are the declared ways to query a view's state.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDestroyWebView", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDestroyWebView(IntPtr webView);

        /// <summary>
        /// b has no MarshalAs, so it uses the default 4-byte BOOL: false sends 0 and true sends 1.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetMemoryCacheEnable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetMemoryCacheEnable(IntPtr webView, bool b);

        /// <summary>
        /// Default bool marshalling applies: a 4-byte value of 0 or 1.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetMouseEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetMouseEnabled(IntPtr webView, bool b);

        /// <summary>
        /// Same per-view bool switch shape as WkeSetMouseEnabled.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetTouchEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetTouchEnabled(IntPtr webView, bool b);

        /// <summary>
        /// b is passed as a 4-byte BOOL; nothing is returned to confirm the change.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetContextMenuEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetContextMenuEnabled(IntPtr webView, bool b);

        /// <summary>
        /// Per-view switch with a default-marshalled bool and no result.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetNavigationToNewWindowEnable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetNavigationToNewWindowEnable(IntPtr webView, bool b);

        /// <summary>
        /// The flag goes out as 0 or 1 in a 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetCspCheckEnable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetCspCheckEnable(IntPtr webView, bool b);

        /// <summary>
        /// Same bool switch pattern; the view handle comes from WkeCreateWebView or a web window.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetNpapiPluginsEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetNpapiPluginsEnabled(IntPtr webView, bool b);

        /// <summary>
        /// Void setter; the new state cannot be read back through any declaration in this class.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetHeadlessEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetHeadlessEnabled(IntPtr webView, bool b);

        /// <summary>
        /// Shares its signature with WkeSetDragDropEnable; the two are separate exports, and the
        /// argument shape does not tell them apart.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetDragEnable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetDragEnable(IntPtr webView, bool b);

        /// <summary>
        /// 4-byte BOOL argument, no return value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetDragDropEnable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetDragDropEnable(IntPtr webView, bool b);

        /// <summary>
        /// The enum item is marshalled as its underlying integer; isShow uses default 4-byte BOOL
        /// marshalling.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetContextMenuItemShow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetContextMenuItemShow(IntPtr webView, WkeMenuItemId item, bool isShow);

        /// <summary>
        /// language is a raw address, so the caller provides the encoded text and frees it after
        /// the call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetLanguage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetLanguage(IntPtr webView, IntPtr language);

        /// <summary>
        /// netInterface is forwarded untouched as a pointer value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetViewNetInterface", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetViewNetInterface(IntPtr webView, IntPtr netInterface);

        /// <summary>
        /// Takes no view handle and a raw pointer, unlike WkeSetViewProxy, which takes a view and a
        /// ref WkeProxy.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetProxy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetProxy(IntPtr proxy);

        /// <summary>
        /// The proxy structure is passed by reference, that is as a pointer to a marshalled copy.
        /// Its managed layout must match the native one.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetViewProxy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetViewProxy(IntPtr webView, ref WkeProxy proxy);

        /// <summary>
        /// Returns a raw pointer; compare WkeSetName, which accepts a managed string.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetName(IntPtr webView);

        /// <summary>
        /// string parameters on Unicode imports are marshalled as null-terminated UTF-16 copies
        /// that last only for the duration of the call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetName", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetName(IntPtr webView, string name);

        /// <summary>
        /// wnd is a native window handle forwarded as an IntPtr.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetHandle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetHandle(IntPtr webView, IntPtr wnd);

        /// <summary>
        /// Offsets are signed ints, so negative values are passed through as given.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetHandleOffset", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetHandleOffset(IntPtr webView, int x, int y);

        /// <summary>
        /// BOOL query counterpart to WkeSetTransparent.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsTransparent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsTransparent(IntPtr webView);

        /// <summary>
        /// transparent is marshalled as a 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetTransparent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetTransparent(IntPtr webView, bool transparent);

        /// <summary>
        /// The user agent is a raw pointer. Its encoding is chosen by how the caller produced it,
        /// for example Marshal.StringToHGlobalAnsi.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetUserAgent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetUserAgent(IntPtr webView, IntPtr userAgent);

        /// <summary>
        /// Returns a text pointer the caller decodes; it is not freed here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetUserAgent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetUserAgent(IntPtr webView);

        /// <summary>
        /// Same signature as WkeSetUserAgent. Only the export differs, so the caller must produce
        /// the matching encoding, for example Marshal.StringToHGlobalUni.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetUserAgentW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetUserAgentW(IntPtr webView, IntPtr userAgent);

        /// <summary>
        /// A delegate passed to native code is not kept alive by the marshaller. The caller must
        /// keep a reference, for example in a field, for as long as native code may call it back;
        /// otherwise the garbage collector can free the thunk and the callback will crash.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeShowDevtools", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeShowDevTools(IntPtr webView, string path, WkeOnShowDevToolsCallback callback, IntPtr param);

        /// <summary>
        /// url is a raw pointer rather than a string, so the caller allocates, encodes and frees
        /// it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadW(IntPtr webView, IntPtr url);

        /// <summary>
        /// CharSet.Ansi converts the URL to the current ANSI code page. Characters that code page
        /// lacks are best-fit mapped or replaced with '?', so non-Latin URLs are better sent
        /// through WkeLoadUrlW.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadURL", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadUrl(IntPtr webView, string url);

        /// <summary>
        /// The URL is passed as a null-terminated UTF-16 string.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadURLW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadUrlW(IntPtr webView, [MarshalAs(UnmanagedType.LPWStr)] string url);

        /// <summary>
        /// postLen is the byte count of the buffer at postData. That memory must stay valid until
        /// the call returns.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePostURL", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePostUrl(IntPtr wkeView, IntPtr url, IntPtr postData, int postLen);

        /// <summary>
        /// Same shape as WkePostUrl. url is a raw pointer whose encoding the caller chooses to
        /// match this export.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePostURLW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePostUrlW(IntPtr wkeView, IntPtr url, IntPtr postData, int postLen);

        /// <summary>
        /// The HTML is converted to the ANSI code page, with the same loss of unmappable characters
        /// as WkeLoadUrl.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadHTML", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadHtml(IntPtr webView, string html);

        /// <summary>
        /// Both strings are marshalled as UTF-16 copies that exist only while the call runs.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadHtmlWithBaseUrl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadHtmlWithBaseUrl(IntPtr webView, string html, string baseUrl);

        /// <summary>
        /// html is a raw pointer; the caller owns its memory before and after the call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadHTMLW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadHtmlW(IntPtr webView, IntPtr html);

        /// <summary>
        /// filename is sent as UTF-16 because of CharSet.Unicode.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadFile", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadFile(IntPtr webView, string filename);

        /// <summary>
        /// Pointer form of WkeLoadFile; the caller manages the text buffer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLoadFileW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLoadFileW(IntPtr webView, IntPtr filename);

        /// <summary>
        /// Returns a text pointer; it is neither decoded nor released here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetURL", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetUrl(IntPtr webView);

        /// <summary>
        /// frameId is an opaque pointer value such as the one WkeWebFrameGetMainFrame returns.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetFrameUrl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetFrameUrl(IntPtr webView, IntPtr frameId);

        /// <summary>
        /// One of four loading-state queries. Each returns its own BOOL, and none combines the
        /// others.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoading", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoading(IntPtr webView);

        /// <summary>
        /// Separate BOOL query; a false result alone does not say whether loading is still running.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoadingSucceeded", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoadingSucceeded(IntPtr webView);

        /// <summary>
        /// Read independently of WkeIsLoadingSucceeded; the declarations do not tie the two
        /// together.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoadingFailed", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoadingFailed(IntPtr webView);

        /// <summary>
        /// Another independent BOOL snapshot of loading state.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsLoadingCompleted", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsLoadingCompleted(IntPtr webView);

        /// <summary>
        /// BOOL query taking only the view handle.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsDocumentReady", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsDocumentReady(IntPtr webView);

        /// <summary>
        /// Void, so nothing confirms that a load was actually in progress.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeStopLoading", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeStopLoading(IntPtr webView);

        /// <summary>
        /// Single-handle void call with no result.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeReload", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeReload(IntPtr webView);

        /// <summary>
        /// offset is signed, so negative values can be passed as well as positive ones.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGoToOffset", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeGoToOffset(IntPtr webView, int offset);

        /// <summary>
        /// index is a signed int forwarded as given; no range check happens in managed code.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGoToIndex", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeGoToIndex(IntPtr webView, int index);

        /// <summary>
        /// Returns an int id instead of a handle; WkeIsWebViewAlive takes this same int.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetWebviewId", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeGetWebViewId(IntPtr webView);

        /// <summary>
        /// Takes the int id rather than the view pointer, so it can be asked with an id saved
        /// earlier from WkeGetWebViewId.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsWebviewAlive", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsWebViewAlive(int id);

        /// <summary>
        /// Takes the pointer handle itself, unlike WkeIsWebViewAlive, which takes the int id.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsWebviewValid", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsWebViewValid(IntPtr webView);

        /// <summary>
        /// frameId and partialUrl are both raw pointers, and the result is a text pointer for the
        /// caller to decode.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetDocumentCompleteURL", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetDocumentCompleteUrl(IntPtr webView, IntPtr frameId, IntPtr partialUrl);

        /// <summary>
        /// length is a signed int, so a single buffer description cannot exceed int.MaxValue bytes.
        /// The returned pointer is the kind WkeFreeMemBuf takes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateMemBuf", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateMemBuf(IntPtr webView, IntPtr buf, int length);

        /// <summary>
        /// Takes the pointer returned by WkeCreateMemBuf.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFreeMemBuf", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeFreeMemBuf(IntPtr buf);

        /// <summary>
        /// Returns a raw text pointer; CharSet has no bearing on it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetTitle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetTitle(IntPtr webView);

        /// <summary>
        /// Same shape as WkeGetTitle; the caller picks the decoder that matches this export.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetTitleW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetTitleW(IntPtr webView);

        /// <summary>
        /// w and h are signed ints forwarded without validation.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeResize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeResize(IntPtr webView, int w, int h);

        /// <summary>
        /// Signed int result; same signature as WkeWidth.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeGetWidth(IntPtr webView);

        /// <summary>
        /// Signed int result; same signature as WkeHeight.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetHeight", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeGetHeight(IntPtr webView);

        /// <summary>
        /// Same signature as WkeContentsWidth.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetContentWidth", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeGetContentWidth(IntPtr webView);

        /// <summary>
        /// Same signature as WkeContentsHeight.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetContentHeight", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeGetContentHeight(IntPtr webView);

        /// <summary>
        /// dirty is a 4-byte BOOL; WkeIsDirty reads the flag back.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetDirty", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetDirty(IntPtr webView, bool dirty);

        /// <summary>
        /// BOOL query paired with WkeSetDirty.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsDirty", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsDirty(IntPtr webView);

        /// <summary>
        /// The rectangle is passed as four separate ints rather than a structure, so no layout
        /// needs to match.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeAddDirtyArea", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeAddDirtyArea(IntPtr webView, int x, int y, int w, int h);

        /// <summary>
        /// Single-handle void call; nothing reports whether a layout happened.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeLayoutIfNeeded", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeLayoutIfNeeded(IntPtr webView);

        /// <summary>
        /// bits points to a caller-owned pixel buffer and pitch is the byte length of one row. For
        /// example, a 32-bit buffer 800 pixels wide has a pitch of 800 × 4 = 3200.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePaint", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePaint(IntPtr webView, IntPtr bits, int pitch);

        /// <summary>
        /// Void, so the caller cannot tell from the result whether a repaint took place.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeRepaintIfNeeded", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeRepaintIfNeeded(IntPtr webView);

        /// <summary>
        /// Returns a device context as an IntPtr. Nothing here releases it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetViewDC", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetViewDC(IntPtr webView);

        /// <summary>
        /// Returns a native window handle as an IntPtr.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetHostHWND", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetHostHWND(IntPtr webView);

        /// <summary>
        /// BOOL query that can be checked before calling WkeGoBack.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCanGoBack", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeCanGoBack(IntPtr webView);

        /// <summary>
        /// Unlike the void navigation calls, this one returns a BOOL result.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGoBack", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeGoBack(IntPtr webView);

        /// <summary>
        /// BOOL query that can be checked before WkeGoForward.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCanGoForward", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeCanGoForward(IntPtr webView);

        /// <summary>
        /// Returns a BOOL, like WkeGoBack.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGoForward", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeGoForward(IntPtr webView);

        /// <summary>
        /// Editor-prefixed form of the selection command; same single-handle void shape as
        /// WkeSelectAll.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorSelectAll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorSelectAll(IntPtr webView);

        /// <summary>
        /// Void call with only the view handle.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorUnSelect", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorUnSelect(IntPtr webView);

        /// <summary>
        /// Same signature as WkeCopy.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorCopy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorCopy(IntPtr webView);

        /// <summary>
        /// Same signature as WkeCut.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorCut", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorCut(IntPtr webView);

        /// <summary>
        /// Same signature as WkePaste.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorPaste", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorPaste(IntPtr webView);

        /// <summary>
        /// Same signature as WkeDelete.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorDelete", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorDelete(IntPtr webView);

        /// <summary>
        /// No result, so an empty undo history is not reported.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorUndo", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorUndo(IntPtr webView);

        /// <summary>
        /// Void like WkeEditorUndo.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEditorRedo", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEditorRedo(IntPtr webView);

        /// <summary>
        /// Returns a text pointer; the caller decodes it in the encoding this export uses.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetCookieW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetCookieW(IntPtr webView);

        /// <summary>
        /// Same shape as WkeGetCookieW; only the export name differs.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetCookie", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetCookie(IntPtr webView);

        /// <summary>
        /// CharSet.Ansi converts url and cookie to the ANSI code page, so characters outside it are
        /// lost in transit.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetCookie", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetCookie(IntPtr webView, string url, string cookie);

        /// <summary>
        /// visitor is an IntPtr, not a delegate. The caller obtains it with
        /// Marshal.GetFunctionPointerForDelegate and keeps that delegate referenced until visiting
        /// ends.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeVisitAllCookie", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeVisitAllCookie(IntPtr webView, IntPtr @params, IntPtr visitor);

        /// <summary>
        /// The command enum is marshalled as its underlying integer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePerformCookieCommand", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePerformCookieCommand(IntPtr webView, WkeCookieCommand command);

        /// <summary>
        /// enable is a 4-byte BOOL; WkeIsCookieEnabled reads it back.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetCookieEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetCookieEnabled(IntPtr webView, bool enable);

        /// <summary>
        /// BOOL query matching WkeSetCookieEnabled.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsCookieEnabled", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsCookieEnabled(IntPtr webView);

        /// <summary>
        /// path is a raw pointer the caller encodes and frees.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetCookieJarPath", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetCookieJarPath(IntPtr webView, IntPtr path);

        /// <summary>
        /// Same raw-pointer path argument as WkeSetCookieJarPath.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetCookieJarFullPath", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetCookieJarFullPath(IntPtr webView, IntPtr path);

        /// <summary>
        /// Takes only the view handle and returns nothing.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeClearCookie", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeClearCookie(IntPtr webView);

        /// <summary>
        /// The explicit LPWStr sends the path as UTF-16 whatever CharSet says.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetLocalStorageFullPath", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetLocalStorageFullPath(IntPtr webView, [MarshalAs(UnmanagedType.LPWStr)] string path);

        /// <summary>
        /// path is a raw pointer; the caller owns its memory.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeAddPluginDirectory", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeAddPluginDirectory(IntPtr webView, IntPtr path);

        /// <summary>
        /// volume is a 32-bit float; WkeGetMediaVolume returns the same width.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetMediaVolume", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetMediaVolume(IntPtr webView, float volume);

        /// <summary>
        /// Float return, same signature as WkeMediaVolume.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetMediaVolume", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern float WkeGetMediaVolume(IntPtr webView);

        /// <summary>
        /// Same argument list as WkeMouseEvent: message and flags unsigned, coordinates signed.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireMouseEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireMouseEvent(IntPtr webView, uint message, int x, int y, uint flags);

        /// <summary>
        /// Same argument list as WkeContextMenuEvent.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireContextMenuEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireContextMenuEvent(IntPtr webView, int x, int y, uint flags);

        /// <summary>
        /// Same argument list as WkeMouseWheel, with a signed delta.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireMouseWheelEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireMouseWheelEvent(IntPtr webView, int x, int y, int delta, uint flags);

        /// <summary>
        /// systemKey is declared bool with an explicit 4-byte BOOL, matching the int width used by
        /// WkeKeyUp.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireKeyUpEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireKeyUpEvent(IntPtr webView, uint virtualKeyCode, uint flags, [MarshalAs(UnmanagedType.Bool)] bool systemKey);

        /// <summary>
        /// Same layout as WkeFireKeyUpEvent, with a key code, flags and a 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireKeyDownEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireKeyDownEvent(IntPtr webView, uint virtualKeyCode, uint flags, [MarshalAs(UnmanagedType.Bool)] bool systemKey);

        /// <summary>
        /// The second argument is named charCode here, but its type and position match the key code
        /// in WkeFireKeyDownEvent.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireKeyPressEvent", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireKeyPressEvent(IntPtr webView, uint charCode, uint flags, [MarshalAs(UnmanagedType.Bool)] bool systemKey);

        /// <summary>
        /// result is a pointer to storage the caller supplies for the message result, not the
        /// result itself.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeFireWindowsMessage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeFireWindowsMessage(IntPtr webView, IntPtr hWnd, uint message, IntPtr wParam, IntPtr lParam, IntPtr result);

        /// <summary>
        /// Single-handle void call, with the same shape as WkeFocus.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetFocus", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetFocus(IntPtr webView);

        /// <summary>
        /// Counterpart of WkeSetFocus with the same signature.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeKillFocus", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeKillFocus(IntPtr webView);

        /// <summary>
        /// Returns a WkeRect by value, like WkeGetCaret, so the same layout requirement applies.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetCaretRect", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern WkeRect WkeGetCaretRect(IntPtr webView);

        /// <summary>
        /// The script is narrowed to the ANSI code page. The result is an IntPtr, which is 32 bits
        /// in an x86 process.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeRunJS", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeRunJS(IntPtr webView, string script);

        /// <summary>
        /// Unlike WkeRunJS, the result is a long, which is always 64 bits whatever the process
        /// bitness.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeRunJSW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long WkeRunJSW(IntPtr webView, IntPtr script);

        /// <summary>
        /// Returns an opaque pointer; no declaration here reads or frees it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGlobalExec", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGlobalExec(IntPtr webView);

        /// <summary>
        /// Frame-specific form of WkeGlobalExec; frameId is an opaque pointer value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetGlobalExecByFrame", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetGlobalExecByFrame(IntPtr webView, IntPtr frameId);

        /// <summary>
        /// Void call; the state can be read back with WkeIsAwake.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSleep", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSleep(IntPtr webView);

        /// <summary>
        /// Counterpart of WkeSleep with the same signature.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeWake", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeWake(IntPtr webView);

        /// <summary>
        /// BOOL query over the state set by WkeSleep and WkeWake.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsAwake", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsAwake(IntPtr webView);

        /// <summary>
        /// factor is a 32-bit float, so for example 1.5f is sent as is; no range is enforced here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetZoomFactor", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetZoomFactor(IntPtr webView, float factor);

        /// <summary>
        /// Float return; WkeSetZoomFactor passes the same width.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetZoomFactor", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern float WkeGetZoomFactor(IntPtr webView);

        /// <summary>
        /// editable is a 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetEditable", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetEditable(IntPtr webView, bool editable);

        /// <summary>
        /// CharSet.Ansi has no effect, since the only argument is a handle and the result is an
        /// IntPtr.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetString(IntPtr wkeString);

        /// <summary>
        /// Also declared Ansi, but with only pointers involved the CharSet changes nothing; the
        /// caller chooses the decoder.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetStringW", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetStringW(IntPtr wkeString);

        /// <summary>
        /// len is the character count of str. The string is marshalled as UTF-16, so pass
        /// str.Length, not a byte count.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetString(IntPtr wkeString, string str, int len);

        /// <summary>
        /// Same arguments as WkeSetString, with len counted in characters of the UTF-16 copy.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetStringWithoutNullTermination", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetStringWithoutNullTermination(IntPtr wkeString, string str, int len);

        /// <summary>
        /// str is a raw pointer here, so len must match however the caller encoded that buffer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetStringW(IntPtr wkeString, IntPtr str, int len);

        /// <summary>
        /// The returned handle is released with WkeDeleteString.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateString(string str, int len);

        /// <summary>
        /// Pointer form of WkeCreateString. The caller owns the buffer, and len must agree with its
        /// encoding.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateStringW(IntPtr str, int len);

        /// <summary>
        /// The string is marshalled as UTF-16, so len is a character count, e.g. "abc" gives 3.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateStringWithoutNullTermination", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateStringWithoutNullTermination(string str, int len);

        /// <summary>
        /// Returns a signed int length for a string handle.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetStringLen", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeGetStringLen(IntPtr str);

        /// <summary>
        /// Releases a string handle; the handle must not be used after this call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDeleteString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDeleteString(IntPtr str);

        /// <summary>
        /// Takes no arguments; the view it returns is whichever one native code considers current
        /// at call time.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetWebViewForCurrentContext", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetWebViewForCurrentContext();

        /// <summary>
        /// key and value are raw addresses. The marshaller neither copies nor pins what they point
        /// to.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetUserKeyValue", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetUserKeyValue(IntPtr webView, IntPtr key, IntPtr value);

        /// <summary>
        /// Returns the stored pointer value for key; the declaration does not say what it is when
        /// no value was set.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetUserKeyValue", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetUserKeyValue(IntPtr webView, IntPtr key);

        /// <summary>
        /// Returns an enum, while WkeSetCursorInfoType takes an int, so a round trip needs an
        /// explicit cast.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetCursorInfoType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern WkeCursorInfoType WkeGetCursorInfoType(IntPtr webView);

        /// <summary>
        /// type is a plain int. A WkeCursorInfoType value must be cast to int before it is passed
        /// here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetCursorInfoType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetCursorInfoType(IntPtr webView, int type);

        /// <summary>
        /// The files array is marshalled as a native pointer array for the duration of the call.
        /// filesCount must not exceed its length.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetDragFiles", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetDragFiles(IntPtr webView, IntPtr clintPos, IntPtr screenPos, [MarshalAs(UnmanagedType.LPArray)] IntPtr[] files, int filesCount);

        /// <summary>
        /// paramStr is a raw pointer, and the int and float travel beside it unchanged.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetDeviceParameter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetDeviceParameter(IntPtr webView, IntPtr device, IntPtr paramStr, int paramInt, float paramFloat);

        /// <summary>
        /// Returns an opaque pointer; nothing here reads or frees it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetTempCallbackInfo", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetTempCallbackInfo(IntPtr webView);

        /// <summary>
        /// Like every registration below, this stores the callback in native code beyond the call.
        /// Keep the delegate referenced for as long as it stays registered.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnMouseOverUrlChanged", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnMouseOverUrlChanged(IntPtr webView, WkeMouseOverUrlChangedCallback callback, IntPtr callbackParam);

        /// <summary>
        /// callbackParam is an opaque pointer. A GCHandle converted with GCHandle.ToIntPtr is one
        /// way to carry a managed object through it and recover it with GCHandle.FromIntPtr.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnTitleChanged", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnTitleChanged(IntPtr webView, WkeTitleChangedCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Registration takes a delegate that must stay referenced, like the others in this block.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnURLChanged", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnUrlChanged(IntPtr webView, WkeUrlChangedCallback callback, IntPtr callbackParam);

        /// <summary>
        /// A separate export from WkeOnUrlChanged with its own delegate type, so the two
        /// registrations are independent declarations.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnURLChanged2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnUrlChanged2(IntPtr webView, WkeUrlChangedCallback2 callback, IntPtr callbackParam);

        /// <summary>
        /// Native code keeps this delegate beyond the call, so the caller holds a reference to it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnPaintUpdated", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnPaintUpdated(IntPtr webView, WkePaintUpdatedCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Shares the shape of WkeOnPaintUpdated but takes a different delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnPaintBitUpdated", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnPaintBitUpdated(IntPtr webView, WkePaintBitUpdatedCallback callback, IntPtr callbackParam);

        /// <summary>
        /// The delegate and the param pointer are handed over together.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnAlertBox", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnAlertBox(IntPtr webView, WkeAlertBoxCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Same registration shape as WkeOnAlertBox with its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnConfirmBox", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnConfirmBox(IntPtr webView, WkeConfirmBoxCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Same registration shape, with a prompt-specific delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnPromptBox", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnPromptBox(IntPtr webView, WkePromptBoxCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Here the last argument is named param rather than callbackParam; it is passed the same
        /// way.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnNavigation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnNavigation(IntPtr webView, WkeNavigationCallback callback, IntPtr param);

        /// <summary>
        /// The delegate type defines what native code passes back; it is a separate type from the
        /// others here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnCreateView", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnCreateView(IntPtr webView, WkeCreateViewCallback callback, IntPtr param);

        /// <summary>
        /// Registration like the others; keep the delegate alive while it remains registered.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnDocumentReady", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnDocumentReady(IntPtr webView, WkeDocumentReadyCallback callback, IntPtr param);

        /// <summary>
        /// Separate export from WkeOnDocumentReady, taking its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnDocumentReady2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnDocumentReady2(IntPtr webView, WkeDocumentReady2Callback callback, IntPtr param);

        /// <summary>
        /// Registration; the param pointer is forwarded as given.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnLoadingFinish", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnLoadingFinish(IntPtr webView, WkeLoadingFinishCallback callback, IntPtr param);

        /// <summary>
        /// Registration with its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnDownload", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnDownload(IntPtr webView, WkeDownloadCallback callback, IntPtr param);

        /// <summary>
        /// Separate export from WkeOnDownload, with a different delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnDownload2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnDownload2(IntPtr webView, WkeDownload2Callback callback, IntPtr param);

        /// <summary>
        /// Registration; the delegate must outlive its registration.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnConsole", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnConsole(IntPtr webView, WkeConsoleCallback callback, IntPtr param);

        /// <summary>
        /// The delegate type here is WkeCallUiThread, declared outside this class.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetUIThreadCallback", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetUIThreadCallback(IntPtr webView, WkeCallUiThread callback, IntPtr param);

        /// <summary>
        /// The jobPtr values that later functions take come from this request callback. Most of the
        /// WkeNet job functions below are used from inside such callbacks.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnLoadUrlBegin", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnLoadUrlBegin(IntPtr webView, WkeLoadUrlBeginCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Uses the same jobPtr-based family as WkeOnLoadUrlBegin, but with its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnLoadUrlEnd", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnLoadUrlEnd(IntPtr webView, WkeLoadUrlEndCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Registration with its own failure-specific delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnLoadUrlFail", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnLoadUrlFail(IntPtr webView, WkeLoadUrlFailCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Registration that keeps the delegate across calls, so the caller holds a reference.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnDidCreateScriptContext", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnDidCreateScriptContext(IntPtr webView, WkeDidCreateScriptContextCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Registration whose delegate type is separate from the create-context one.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnWillReleaseScriptContext", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnWillReleaseScriptContext(IntPtr webView, WkeWillReleaseScriptContextCallback callback, IntPtr callbackParam);

        /// <summary>
        /// Takes a webWindow handle rather than a webView, such as the one WkeCreateWebWindow
        /// returns.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnWindowClosing", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnWindowClosing(IntPtr webWindow, WkeWindowClosingCallback callback, IntPtr param);

        /// <summary>
        /// Also keyed by a webWindow handle; the delegate must stay referenced until native code no
        /// longer calls it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnWindowDestroy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnWindowDestroy(IntPtr webWindow, WkeWindowDestroyCallback callback, IntPtr param);

        /// <summary>
        /// Registration with its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnDraggableRegionsChanged", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnDraggableRegionsChanged(IntPtr webView, WkeDraggableRegionsChangedCallback callback, IntPtr param);

        /// <summary>
        /// Registration; the param pointer is forwarded as given.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnWillMediaLoad", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnWillMediaLoad(IntPtr webView, WkeWillMediaLoadCallback callback, IntPtr param);

        /// <summary>
        /// Registration with its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnStartDragging", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnStartDragging(IntPtr webView, WkeStartDraggingCallback callback, IntPtr param);

        /// <summary>
        /// Registration; keep the delegate referenced.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnPrint", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnPrint(IntPtr webView, WkeOnPrintCallback callback, IntPtr param);

        /// <summary>
        /// Combines a settings pointer with a callback, so both the settings memory and the
        /// delegate must stay valid for as long as native code may use them.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeScreenshot", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeScreenshot(IntPtr webView, IntPtr settings, WkeOnScreenShot callback, IntPtr param);

        /// <summary>
        /// Registration with its own delegate type.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnOtherLoad", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnOtherLoad(IntPtr webView, WkeOnOtherLoadCallback callback, IntPtr param);

        /// <summary>
        /// Registration; the param pointer is forwarded unchanged.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnContextMenuItemClick", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnContextMenuItemClick(IntPtr webView, WkeOnContextMenuItemClickCallback callback, IntPtr param);

        /// <summary>
        /// BOOL query on the view handle.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsProcessingUserGesture", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsProcessingUserGesture(IntPtr webView);

        /// <summary>
        /// type is a raw text pointer; jobPtr identifies the request being handled.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetSetMIMEType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetSetMIMEType(IntPtr jobPtr, IntPtr type);

        /// <summary>
        /// Takes both a job and a mime pointer and returns a pointer; the caller decodes the
        /// result.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetMIMEType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetMIMEType(IntPtr jobPtr, IntPtr mime);

        /// <summary>
        /// key and value are raw pointers; response is an explicit 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetSetHTTPHeaderField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetSetHTTPHeaderField(IntPtr jobPtr, IntPtr key, IntPtr value, [MarshalAs(UnmanagedType.Bool)] bool response);

        /// <summary>
        /// key is a raw pointer; the result is a text pointer the caller decodes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetHTTPHeaderField", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetHTTPHeaderField(IntPtr jobPtr, IntPtr key);

        /// <summary>
        /// Same signature as WkeNetGetHTTPHeaderField; only the export differs.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetHTTPHeaderFieldFromResponse", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetHTTPHeaderFieldFromResponse(IntPtr jobPtr, IntPtr key);

        /// <summary>
        /// The byte array is pinned or copied only for the duration of the call. len must not
        /// exceed buf.Length.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetSetData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetSetData(IntPtr jobPtr, [MarshalAs(UnmanagedType.LPArray)] byte[] buf, int len);

        /// <summary>
        /// Takes only the job pointer and returns nothing.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetHookRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetHookRequest(IntPtr jobPtr);

        /// <summary>
        /// Per-view registration with the same (view, delegate, param) shape as the others.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetOnResponse", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetOnResponse(IntPtr webView, WkeNetResponseCallback callback, IntPtr param);

        /// <summary>
        /// The result is an enum marshalled from its underlying integer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetRequestMethod", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern WkeRequestType WkeNetGetRequestMethod(IntPtr jobPtr);

        /// <summary>
        /// Unlike most registrations this returns an int as well as taking a callback.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetFavicon", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeNetGetFavicon(IntPtr webView, WkeOnNetGetFaviconCallback callback, IntPtr param);

        /// <summary>
        /// Takes only the job pointer; no result to check.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetContinueJob", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetContinueJob(IntPtr jobPtr);

        /// <summary>
        /// Returns a text pointer for the job's URL, decoded by the caller.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetUrlByJob", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetUrlByJob(IntPtr jobPtr);

        /// <summary>
        /// Returns a pointer; its layout is not described by this declaration.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetRawHttpHead", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetRawHttpHead(IntPtr jobPtr);

        /// <summary>
        /// Same shape as WkeNetGetRawHttpHead.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetRawResponseHead", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetRawResponseHead(IntPtr jobPtr);

        /// <summary>
        /// Void call on the job pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCancelRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetCancelRequest(IntPtr jobPtr);

        /// <summary>
        /// The returned value is an IntPtr produced by the native side and is passed back
        /// unchanged.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetHoldJobToAsynCommit", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetHoldJobToAsynCommit(IntPtr jobPtr);

        /// <summary>
        /// url is a raw pointer the caller encodes and frees.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetChangeRequestUrl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetChangeRequestUrl(IntPtr jobPtr, IntPtr url);

        /// <summary>
        /// All three strings are marshalled as temporary UTF-16 copies. The result is a pointer of
        /// the kind WkeNetDeleteBlinkWebUrlRequestPtr takes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCreateWebUrlRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetCreateWebUrlRequest(string url, string method, string mime);

        /// <summary>
        /// Pointer form of WkeNetCreateWebUrlRequest; request is a caller-built native block.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCreateWebUrlRequest2", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetCreateWebUrlRequest2(IntPtr request);

        /// <summary>
        /// needExtraData has no MarshalAs, so it uses the default 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCopyWebUrlRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetCopyWebUrlRequest(IntPtr jobPtr, bool needExtraData);

        /// <summary>
        /// Takes a request pointer such as the one returned by the create or copy functions above.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetDeleteBlinkWebURLRequestPtr", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetDeleteBlinkWebUrlRequestPtr(IntPtr request);

        /// <summary>
        /// name and value are sent as UTF-16 copies that live only for the call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetAddHTTPHeaderFieldToUrlRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetAddHTTPHeaderFieldToUrlRequest(IntPtr request, string name, string value);

        /// <summary>
        /// callbacks points to a caller-built native structure of function pointers. The delegates
        /// behind those pointers must outlive the request.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetStartUrlRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeNetStartUrlRequest(IntPtr webView, IntPtr request, IntPtr param, IntPtr callbacks);

        /// <summary>
        /// response is an opaque pointer; the status comes back as a signed int.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetHttpStatusCode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int WkeNetGetHttpStatusCode(IntPtr response);

        /// <summary>
        /// The result is 64-bit, so lengths above int.MaxValue, 2,147,483,647, fit; for example
        /// 3,000,000,000 does.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetExpectedContentLength", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long WkeNetGetExpectedContentLength(IntPtr response);

        /// <summary>
        /// Returns a text pointer for the caller to decode.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetResponseUrl", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetResponseUrl(IntPtr response);

        /// <summary>
        /// The request id is the int returned by WkeNetStartUrlRequest.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCancelWebUrlRequest", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetCancelWebUrlRequest(int requestId);

        /// <summary>
        /// Returns a pointer whose layout this declaration does not describe.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetGetPostBody", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetGetPostBody(IntPtr jobPtr);

        /// <summary>
        /// length is a signed int. The result is a pointer of the kind WkeNetFreePostBodyElements
        /// takes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCreatePostBodyElements", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetCreatePostBodyElements(IntPtr webView, int length);

        /// <summary>
        /// Takes the pointer returned by WkeNetCreatePostBodyElements.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetFreePostBodyElements", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetFreePostBodyElements(IntPtr elements);

        /// <summary>
        /// Creates a single element, in contrast to the array form above.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetCreatePostBodyElement", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeNetCreatePostBodyElement(IntPtr webView);

        /// <summary>
        /// Takes a pointer from WkeNetCreatePostBodyElement.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNetFreePostBodyElement", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNetFreePostBodyElement(IntPtr element);

        /// <summary>
        /// frameId is an opaque pointer; the result is a BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsMainFrame", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsMainFrame(IntPtr webView, IntPtr frameId);

        /// <summary>
        /// Same arguments as WkeIsMainFrame.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeIsWebRemoteFrame", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeIsWebRemoteFrame(IntPtr webView, IntPtr frameId);

        /// <summary>
        /// Returns the frame pointer that the frameId parameters of the frame functions take.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeWebFrameGetMainFrame", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeWebFrameGetMainFrame(IntPtr webView);

        /// <summary>
        /// The script is marshalled as narrow text. isInClosure is sent as a 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeRunJsByFrame", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern long WkeRunJsByFrame(IntPtr webView, IntPtr frameId, string script, [MarshalAs(UnmanagedType.Bool)] bool isInClosure);

        /// <summary>
        /// cssText is marshalled as UTF-16, unlike WkeRunJsByFrame, whose script is narrowed to
        /// ANSI.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeInsertCSSByFrame", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeInsertCSSByFrame(IntPtr webView, IntPtr frameId, string cssText);

        /// <summary>
        /// contextOut is an out-pointer to memory the caller allocates.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeWebFrameGetMainWorldScriptContext", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeWebFrameGetMainWorldScriptContext(IntPtr webView, IntPtr webFrameId, IntPtr contextOut);

        /// <summary>
        /// Takes no arguments and returns an opaque pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetBlinkMainThreadIsolate", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetBlinkMainThreadIsolate();

        /// <summary>
        /// The window is freed with WkeDestroyWebWindow.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateWebWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateWebWindow(WkeWindowType type, IntPtr parent, int x, int y, int width, int height);

        /// <summary>
        /// info is a caller-built native structure passed by address.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeCreateWebCustomWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeCreateWebCustomWindow(IntPtr info);

        /// <summary>
        /// Takes the window handle from WkeCreateWebWindow or WkeCreateWebCustomWindow.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDestroyWebWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDestroyWebWindow(IntPtr webWindow);

        /// <summary>
        /// Returns the native window handle behind the engine's window object.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetWindowHandle", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetWindowHandle(IntPtr webWindow);

        /// <summary>
        /// show is a default 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeShowWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeShowWindow(IntPtr webWindow, bool show);

        /// <summary>
        /// enable is a default 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeEnableWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeEnableWindow(IntPtr webWindow, bool enable);

        /// <summary>
        /// Position and size are four signed ints, so negative coordinates pass through.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeMoveWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeMoveWindow(IntPtr webWindow, int x, int y, int width, int height);

        /// <summary>
        /// Single-handle void call on the window.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeMoveToCenter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeMoveToCenter(IntPtr webWindow);

        /// <summary>
        /// width and height are signed ints forwarded as given.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeResizeWindow", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeResizeWindow(IntPtr webWindow, int width, int height);

        /// <summary>
        /// clientPoint and screenPoint are raw addresses of caller-laid-out points; the enum
        /// arguments and result travel as their underlying integers.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDragTargetDragEnter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern WkeWebDragOperation WkeDragTargetDragEnter(IntPtr webView, IntPtr webDragData, IntPtr clientPoint, IntPtr screenPoint, WkeWebDragOperation operationsAllowed, int modifiers);

        /// <summary>
        /// Same point and enum arguments as WkeDragTargetDragEnter, without the drag data pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDragTargetDragOver", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern WkeWebDragOperation WkeDragTargetDragOver(IntPtr webView, IntPtr clientPoint, IntPtr screenPoint, WkeWebDragOperation operationsAllowed, int modifiers);

        /// <summary>
        /// Takes only the view handle.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDragTargetDragLeave", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDragTargetDragLeave(IntPtr webView);

        /// <summary>
        /// Point arguments are raw pointers, and modifiers is a signed int.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDragTargetDrop", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDragTargetDrop(IntPtr webView, IntPtr clientPoint, IntPtr screenPoint, int modifiers);

        /// <summary>
        /// operation is a single enum value marshalled as its underlying integer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeDragTargetEnd", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeDragTargetEnd(IntPtr webView, IntPtr clientPoint, IntPtr screenPoint, WkeWebDragOperation operation);

        /// <summary>
        /// This registration is global rather than per view, so the delegate must stay referenced
        /// for the life of the process.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilSetUiCallback", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeUtilSetUiCallback(WkeUiThreadPostTaskCallback callback);

        /// <summary>
        /// Returns a pointer; nothing here frees it or describes its layout.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilSerializeToMHTML", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilSerializeToMHtml(IntPtr webView);

        /// <summary>
        /// frameId and settings are raw pointers. WkeUtilRelasePrintPdfDatas takes a pointer of the
        /// same kind as this result.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilPrintToPdf", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilPrintToPdf(IntPtr webView, IntPtr frameId, IntPtr settings);

        /// <summary>
        /// Same arguments as WkeUtilPrintToPdf.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePrintToBitmap", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkePrintToBitmap(IntPtr webView, IntPtr frameId, IntPtr settings);

        /// <summary>
        /// Takes a pointer such as the one WkeUtilPrintToPdf returns.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilRelasePrintPdfDatas", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeUtilRelasePrintPdfDatas(IntPtr datas);

        /// <summary>
        /// CharSet.Ansi narrows the title, so characters outside the ANSI code page are replaced.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetWindowTitle", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetWindowTitle(IntPtr webWindow, string title);

        /// <summary>
        /// title is a raw pointer, so the caller encodes and frees the text.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSetWindowTitleW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSetWindowTitleW(IntPtr webWindow, IntPtr title);

        /// <summary>
        /// Registration with the same (view, delegate, param) shape.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeNodeOnCreateProcess", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeNodeOnCreateProcess(IntPtr webView, WkeNodeOnCreateProcessCallback callback, IntPtr param);

        /// <summary>
        /// mime is a raw pointer, and the delegate must stay referenced.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeOnPluginFind", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeOnPluginFind(IntPtr webView, IntPtr mime, WkeOnPluginFindCallback callback, IntPtr param);

        /// <summary>
        /// The three functions are passed as raw addresses, so the caller is responsible for
        /// keeping whatever they point to valid.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeAddNpapiPlugin", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeAddNpapiPlugin(IntPtr webView, IntPtr initializeFunc, IntPtr getEntryPointsFunc, IntPtr shutdownFunc);

        /// <summary>
        /// The three strings go as UTF-16 copies. The ToLast names of the next two functions
        /// suggest they attach to the entry added most recently, so call order matters.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePluginListBuilderAddPlugin", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePluginListBuilderAddPlugin(IntPtr builder, string name, string description, string fileName);

        /// <summary>
        /// Takes the same builder pointer as WkePluginListBuilderAddPlugin.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePluginListBuilderAddMediaTypeToLastPlugin", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePluginListBuilderAddMediaTypeToLastPlugin(IntPtr builder, string name, string description);

        /// <summary>
        /// Takes the same builder pointer plus one UTF-16 string.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkePluginListBuilderAddFileExtensionToLastMediaType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkePluginListBuilderAddFileExtensionToLastMediaType(IntPtr builder, string fileExtension);

        /// <summary>
        /// ndata is an opaque pointer; the result is a view handle.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetWebViewByNData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetWebViewByNData(IntPtr ndata);

        /// <summary>
        /// name, options and outResult are all raw pointers; the BOOL result is separate from
        /// outResult.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeRegisterEmbedderCustomElement", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool WkeRegisterEmbedderCustomElement(IntPtr webView, IntPtr frameId, IntPtr name, IntPtr options, IntPtr outResult);

        /// <summary>
        /// size is a raw pointer rather than an int, so the caller supplies storage for it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeGetContentAsMarkup", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeGetContentAsMarkup(IntPtr webView, IntPtr frame, IntPtr size);

        /// <summary>
        /// The URL goes in as UTF-16; the result is a pointer the caller decodes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilDecodeURLEscape", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilDecodeUrlEscape(string url);

        /// <summary>
        /// Same shape as WkeUtilDecodeUrlEscape.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilEncodeURLEscape", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilEncodeUrlEscape(string url);

        /// <summary>
        /// Input marshalled as UTF-16; the output is a pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilBase64Encode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilBase64Encode(string str);

        /// <summary>
        /// Same shape as WkeUtilBase64Encode.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilBase64Decode", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilBase64Decode(string str);

        /// <summary>
        /// Takes a UTF-16 string and returns an opaque pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeUtilCreateV8Snapshot", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr WkeUtilCreateV8Snapshot(string str);

        /// <summary>
        /// Takes no arguments and returns nothing; the declaration says nothing about when it
        /// returns.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeRunMessageLoop", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeRunMessageLoop();

        /// <summary>
        /// Single-handle void call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeSaveMemoryCache", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeSaveMemoryCache(IntPtr webView);

        /// <summary>
        /// The name is passed as a raw pointer, so the caller marshals it with the encoding the
        /// engine expects. argCount is unsigned.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeJsBindFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeJsBindFunction(IntPtr name, WkeJsNativeFunction fn, IntPtr param, uint argCount);

        /// <summary>
        /// Same as WkeJsBindFunction without argCount; name is again a raw pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeJsBindGetter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeJsBindGetter(IntPtr name, WkeJsNativeFunction fn, IntPtr param);

        /// <summary>
        /// Same signature as WkeJsBindGetter.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "wkeJsBindSetter", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void WkeJsBindSetter(IntPtr name, WkeJsNativeFunction fn, IntPtr param);

        /// <summary>
        /// es is the execution state handed to a native function callback. Its argument indices run
        /// from 0 to JsArgCount(es) - 1.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsArgCount", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int JsArgCount(IntPtr es);

        /// <summary>
        /// argIdx is a signed int; the result is an enum marshalled from its underlying integer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsArgType", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern JsType JsArgType(IntPtr es, int argIdx);

        /// <summary>
        /// Returns the argument as a UInt16 value usable with the other js functions.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsArg", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsArg(IntPtr es, int argIdx);

        /// <summary>
        /// Takes only the value, with no es, like the other type checks that follow.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsTypeOf", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern JsType JsTypeOf(UInt16 v);

        /// <summary>
        /// BOOL result; takes a UInt16 value and no es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsNumber", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsNumber(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsString(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsBoolean", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsBoolean(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsObject(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsFunction(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsUndefined", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsUndefined(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsNull", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsNull(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsArray", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsArray(UInt16 v);

        /// <summary>
        /// Same shape as JsIsNumber; separate from JsIsFalse, so checking one does not answer the
        /// other.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsTrue", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsTrue(UInt16 v);

        /// <summary>
        /// Same shape as JsIsTrue.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsFalse", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsFalse(UInt16 v);

        /// <summary>
        /// Conversion takes es as well as the value; the result is a signed 32-bit int.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int JsToInt(IntPtr es, UInt16 v);

        /// <summary>
        /// Returns a 32-bit float.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToFloat", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern float JsToFloat(IntPtr es, UInt16 v);

        /// <summary>
        /// Returns a 64-bit double.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToDouble", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern double JsToDouble(IntPtr es, UInt16 v);

        /// <summary>
        /// Returns a BOOL marshalled to bool.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToBoolean", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsToBoolean(IntPtr es, UInt16 v);

        /// <summary>
        /// size is a signed int giving the length of the buffer at buffer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsArrayBuffer", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsArrayBuffer(IntPtr es, IntPtr buffer, int size);

        /// <summary>
        /// Returns a pointer whose layout this declaration does not describe.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetArrayBuffer", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsGetArrayBuffer(IntPtr es, UInt16 value);

        /// <summary>
        /// Returns a text pointer that the caller decodes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToTempString", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsToTempString(IntPtr es, UInt16 v);

        /// <summary>
        /// Same arguments as JsToTempString.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToTempStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsToTempStringW(IntPtr es, UInt16 v);

        /// <summary>
        /// ushort is the C# alias of UInt16, so this parameter has the same width as the others.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsToV8Value", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsToV8Value(IntPtr es, ushort v);

        /// <summary>
        /// Takes a signed 32-bit int and needs no es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsInt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsInt(int n);

        /// <summary>
        /// Takes a 32-bit float and needs no es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsFloat", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsFloat(float f);

        /// <summary>
        /// Takes a 64-bit double and needs no es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsDouble", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsDouble(double d);

        /// <summary>
        /// b is marshalled as a default 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsBoolean", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsBoolean(bool b);

        /// <summary>
        /// No arguments; returns a UInt16 value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsUndefined", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsUndefined();

        /// <summary>
        /// No arguments; returns a UInt16 value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsNull", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsNull();

        /// <summary>
        /// No arguments; returns a UInt16 value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsTrue", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsTrue();

        /// <summary>
        /// No arguments; returns a UInt16 value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsFalse", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsFalse();

        /// <summary>
        /// CharSet.Ansi narrows the string, so characters outside the ANSI code page are replaced;
        /// JsStringW takes a caller-encoded pointer instead.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsString", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsString(IntPtr es, string str);

        /// <summary>
        /// str is a raw pointer, so the caller allocates, encodes and frees it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsStringW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsStringW(IntPtr es, IntPtr str);

        /// <summary>
        /// Takes only es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsEmptyObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsEmptyObject(IntPtr es);

        /// <summary>
        /// Takes only es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsEmptyArray", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsEmptyArray(IntPtr es);

        /// <summary>
        /// obj is a raw pointer forwarded unchanged.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsObject(IntPtr es, IntPtr obj);

        /// <summary>
        /// obj is a raw pointer forwarded unchanged, as in JsObject.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsFunction", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsFunction(IntPtr es, IntPtr obj);

        /// <summary>
        /// Returns a pointer whose layout is not described here.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetData", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsGetData(IntPtr es, UInt16 jsValue);

        /// <summary>
        /// prop is a raw text pointer the caller encodes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGet", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsGet(IntPtr es, UInt16 jsValue, IntPtr prop);

        /// <summary>
        /// prop is a raw pointer; both values are UInt16.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsSet", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JsSet(IntPtr es, UInt16 jsValue, IntPtr prop, UInt16 v);

        /// <summary>
        /// index is a signed int; no range check happens in managed code.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetAt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsGetAt(IntPtr es, UInt16 jsValue, int index);

        /// <summary>
        /// Same index handling as JsGetAt.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsSetAt", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JsSetAt(IntPtr es, UInt16 jsValue, int index, UInt16 v);

        /// <summary>
        /// Returns a pointer; its layout is not described in this class.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetKeys", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsGetKeys(IntPtr es, UInt16 jsValue);

        /// <summary>
        /// Takes es and a value and returns a BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsJsValueValid", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsJsValueValid(IntPtr es, UInt16 jsValue);

        /// <summary>
        /// Takes only es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsIsValidExecState", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsIsValidExecState(IntPtr es);

        /// <summary>
        /// prop is a raw pointer the caller manages.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsDeleteObjectProp", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JsDeleteObjectProp(IntPtr es, UInt16 jsValue, IntPtr prop);

        /// <summary>
        /// Returns a signed int length.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetLength", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern int JsGetLength(IntPtr es, UInt16 jsValue);

        /// <summary>
        /// length is a signed int forwarded as given.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsSetLength", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JsSetLength(IntPtr es, UInt16 jsValue, int length);

        /// <summary>
        /// Takes only es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGlobalObject", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsGlobalObject(IntPtr es);

        /// <summary>
        /// Returns a view handle for the given es.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetWebView", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsGetWebView(IntPtr es);

        /// <summary>
        /// CharSet.Ansi narrows the source text to the ANSI code page.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsEval", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsEval(IntPtr es, string str);

        /// <summary>
        /// str is a raw pointer; the caller encodes it.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsEvalW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsEvalW(IntPtr es, IntPtr str);

        /// <summary>
        /// isInClosure is an explicit 4-byte BOOL.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsEvalExW", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsEvalExW(IntPtr es, IntPtr str, [MarshalAs(UnmanagedType.Bool)] bool isInClosure);

        /// <summary>
        /// args points to a caller-built native array of argCount values, each of the same UInt16
        /// width used throughout. thisObject is a value of that same kind.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsCall", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsCall(IntPtr es, UInt16 func, UInt16 thisObject, IntPtr args, int argCount);

        /// <summary>
        /// Same argument layout as JsCall, without an explicit this object.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsCallGlobal", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsCallGlobal(IntPtr es, UInt16 func, IntPtr args, int argCount);

        /// <summary>
        /// prop is a raw text pointer.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetGlobal", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsGetGlobal(IntPtr es, IntPtr prop);

        /// <summary>
        /// prop is a raw pointer; v is a UInt16 value.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsSetGlobal", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JsSetGlobal(IntPtr es, IntPtr prop, UInt16 v);

        /// <summary>
        /// Takes no arguments.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGC", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern void JsGC();

        /// <summary>
        /// BOOL result. JsReleaseRef takes the same arguments.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsAddRef", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsAddRef(IntPtr es, UInt16 val);

        /// <summary>
        /// Same arguments as JsAddRef.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsReleaseRef", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool JsReleaseRef(IntPtr es, UInt16 val);

        /// <summary>
        /// Returns a pointer whose layout is not described in this class.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetLastErrorIfException", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsGetLastErrorIfException(IntPtr es);

        /// <summary>
        /// The message is marshalled as a UTF-16 copy for the duration of the call.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsThrowException", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern UInt16 JsThrowException(IntPtr es, string exception);

        /// <summary>
        /// Returns a pointer that the caller decodes.
        /// </summary>
        [DllImport(NodeDllName, EntryPoint = "jsGetCallstack", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr JsGetCallStack(IntPtr es);
        #endregion Remove/Old

        /// <summary>
        /// The explicit static constructor means the runtime runs it before any static member of
        /// this class is first used, including the first extern call. So the DLL directory is set
        /// before the loader ever searches for node.dll.
        /// </summary>
        static MiniblinkApi()
        {
            // The path comes from the managed assembly's own file, not the current directory. A
            // process started from another working folder still finds the native subfolders beside
            // this assembly.
            RootFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // The native DLL must have the same bitness as the process, because a 64-bit process
            // cannot load a 32-bit DLL. The x64 or x86 choice follows the running process, not the
            // operating system. The return value is ignored, so a missing folder only shows up
            // later as a DllNotFoundException on the first extern call. The setting is
            // process-wide and replaces any directory set by an earlier SetDllDirectory call.
            SetDllDirectory(Path.Combine(RootFolder, Environment.Is64BitProcess ? "x64" : "x86"));
        }
    }
}
