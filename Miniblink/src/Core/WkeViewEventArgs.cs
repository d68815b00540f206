/*
 * Event argument types that wrap the raw values a native browser engine passes to callbacks, one
 * class per callback shape. Most derive from WkeViewEventArgs, which fixes the view pointer and
 * param at construction. The UI-thread, net-job, window and JS types derive from WkeEventArgs and
 * carry their own pointers. Text arguments become managed strings inside the constructors, through
 * ToWkeUft8String or ToUtf8String depending on the class, while buffers, jobs, frames and requests
 * stay raw IntPtr values. Types implementing ICancelEventArgs add a Cancel flag, the only member
 * in this file a handler can write.
 */
using System;

namespace Miniblink.Core
{
	/// <summary>
	/// Common base with no state of its own, so a handler declared for WkeEventArgs can receive any
	/// argument type in this file.
	/// </summary>
	public class WkeEventArgs : EventArgs
	{
		public WkeEventArgs()
		{
		}
	}

	/// <summary>
	/// Holds the two values shared by the view callbacks, the native view pointer and the param
	/// pointer passed with it, both stored unchanged and read-only.
	/// </summary>
	public class WkeViewEventArgs : WkeEventArgs
	{
		public WkeViewEventArgs(IntPtr webView, IntPtr param)
		{
			WebView = webView;
			Param = param;
		}

		public IntPtr WebView { get; }

		public IntPtr Param { get; }
	}

	/// <summary>
	/// Url is converted once here from the native pointer and the pointer itself is not kept, so
	/// the string does not depend on native memory afterwards.
	/// </summary>
	public class WkeMouseOverUrlChangedEventArgs : WkeViewEventArgs
	{
		public WkeMouseOverUrlChangedEventArgs(IntPtr webView, IntPtr param, IntPtr url) : base(webView, param)
		{
			Url = url.ToWkeUft8String();
		}

		public string Url { get; }
	}

	/// <summary>
	/// Title follows the same convert-in-constructor pattern, so reading it only returns the stored
	/// string and never touches native memory.
	/// </summary>
	public class WkeTitleChangedEventArgs : WkeViewEventArgs
	{
		public WkeTitleChangedEventArgs(IntPtr webView, IntPtr param, IntPtr title) : base(webView, param)
		{
			Title = title.ToWkeUft8String();
		}

		public string Title { get; }
	}

	public class WkeUrlChangedEventArgs : WkeViewEventArgs
	{
		public WkeUrlChangedEventArgs(IntPtr webView, IntPtr param, IntPtr url) : base(webView, param)
		{
			Url = url.ToWkeUft8String();
		}

		public string Url { get; }
	}

	/// <summary>
	/// Adds FrameId as a raw pointer so handlers can tell frames apart, while Url is converted
	/// exactly as in the single-frame variant.
	/// </summary>
	public class WkeUrlChangedEventArgs2 : WkeViewEventArgs
	{
		public WkeUrlChangedEventArgs2(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr url) : base(webView, param)
		{
			FrameId = frameId;
			Url = url.ToWkeUft8String();
		}

		public IntPtr FrameId { get; }

		public string Url { get; }
	}

	/// <summary>
	/// The updated area comes as separate ints, not a WinRect: an update at x=10, y=20, cx=300,
	/// cy=200 is stored as exactly those four values, with Hdc kept as the raw device context
	/// handle.
	/// </summary>
	public class WkePaintUpdatedEventArgs : WkeViewEventArgs
	{
		public WkePaintUpdatedEventArgs(IntPtr webView, IntPtr param, IntPtr hdc, int x, int y, int cx, int cy)
			: base(webView, param)
		{
			Hdc = hdc;
			X = x;
			Y = y;
			Cx = cx;
			Cy = cy;
		}

		public IntPtr Hdc { get; }

		public int X { get; }

		public int Y { get; }

		public int Cx { get; }

		public int Cy { get; }
	}

	/// <summary>
	/// Buffer and R stay raw pointers and no pixels are copied; Width and Height are stored exactly
	/// as passed.
	/// </summary>
	public class WkePaintBitUpdatedEventArgs : WkeViewEventArgs
	{
		public WkePaintBitUpdatedEventArgs(IntPtr webView, IntPtr param, IntPtr buffer, IntPtr r, int width, int height)
			: base(webView, param)
		{
			Buffer = buffer;
			R = r;
			Width = width;
			Height = height;
		}

		public IntPtr Buffer { get; }

		public IntPtr R { get; }

		public int Width { get; }

		public int Height { get; }
	}

	/// <summary>
	/// Message is converted with ToUtf8String, the helper this file uses for dialog texts, unlike
	/// the ToWkeUft8String used by the title and URL-change types.
	/// </summary>
	public class WkeAlertBoxEventArgs : WkeViewEventArgs
	{
		public WkeAlertBoxEventArgs(IntPtr webView, IntPtr param, IntPtr message) : base(webView, param)
		{
			Message = message.ToUtf8String();
		}

		public string Message { get; }
	}

	/// <summary>
	/// Same content as WkeAlertBoxEventArgs but a distinct type, so a handler typed for one will
	/// not accept the other.
	/// </summary>
	public class WkeConfirmBoxEventArgs : WkeViewEventArgs
	{
		public WkeConfirmBoxEventArgs(IntPtr webView, IntPtr param, IntPtr message) : base(webView, param)
		{
			Message = message.ToUtf8String();
		}

		public string Message { get; }
	}

	/// <summary>
	/// All three strings are converted at construction and none has a setter, so the object is a
	/// read-only snapshot of the message, default and result text as passed.
	/// </summary>
	public class WkePromptBoxEventArgs : WkeViewEventArgs
	{
		public WkePromptBoxEventArgs(IntPtr webView, IntPtr param, IntPtr message, IntPtr defaultResult, IntPtr result) : base(webView, param)
		{
			Message = message.ToUtf8String();
			DefaultResult = defaultResult.ToUtf8String();
			Result = result.ToUtf8String();
		}

		public string Message { get; }

		public string DefaultResult { get; }

		public string Result { get; }
	}

	/// <summary>
	/// Cancel starts false, the default for bool, and is the one member a handler can set;
	/// NavigationType and Url are fixed once built.
	/// </summary>
	public class WkeNavigationEventArgs : WkeViewEventArgs, ICancelEventArgs
	{
		public WkeNavigationEventArgs(IntPtr webView, IntPtr param, WkeNavigationType navigationType, IntPtr url) : base(webView, param)
		{
			NavigationType = navigationType;
			Url = url.ToWkeUft8String();
		}

		public WkeNavigationType NavigationType { get; }

		public string Url { get; }

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Like the navigation args plus WindowFeatures, which stays an unconverted pointer; Cancel
	/// also starts false.
	/// </summary>
	public class WkeCreateViewEventArgs : WkeViewEventArgs, ICancelEventArgs
	{
		public WkeCreateViewEventArgs(IntPtr webView, IntPtr param, WkeNavigationType navigationType, IntPtr url, IntPtr windowFeatures) : base(webView, param)
		{
			NavigationType = navigationType;
			Url = url.ToWkeUft8String();
			WindowFeatures = windowFeatures;
		}

		public WkeNavigationType NavigationType { get; }

		public string Url { get; }

		public IntPtr WindowFeatures { get; }

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Adds no members; only its type sets it apart from other view args.
	/// </summary>
	public class WkeDocumentReadyEventArgs : WkeViewEventArgs
	{
		public WkeDocumentReadyEventArgs(IntPtr webView, IntPtr param) : base(webView, param)
		{
		}
	}

	/// <summary>
	/// Per-frame counterpart of WkeDocumentReadyEventArgs, adding FrameId as a raw pointer.
	/// </summary>
	public class WkeDocumentReady2EventArgs : WkeViewEventArgs
	{
		public WkeDocumentReady2EventArgs(IntPtr webView, IntPtr param, IntPtr frameId) : base(webView, param)
		{
			FrameId = frameId;
		}

		public IntPtr FrameId { get; }
	}

	public class WkeOnShowDevToolsEventArgs : WkeViewEventArgs
	{
		public WkeOnShowDevToolsEventArgs(IntPtr webView, IntPtr param) : base(webView, param)
		{
		}
	}

	/// <summary>
	/// Application path and arguments become strings, while Startup stays a raw pointer for the
	/// handler to interpret.
	/// </summary>
	public class WkeNodeOnCreateProcessEventArgs : WkeViewEventArgs
	{
		public WkeNodeOnCreateProcessEventArgs(IntPtr webView, IntPtr param, IntPtr applicationPath, IntPtr arguments, IntPtr startup) : base(webView, param)
		{
			ApplicationPath = applicationPath.ToUtf8String();
			Arguments = arguments.ToUtf8String();
			Startup = startup;
		}

		public string ApplicationPath { get; }

		public string Arguments { get; }

		public IntPtr Startup { get; }
	}

	/// <summary>
	/// Mime is converted; the three function pointers are only stored and are never invoked here.
	/// </summary>
	public class WkeOnPluginFindEventArgs : WkeViewEventArgs
	{
		public WkeOnPluginFindEventArgs(IntPtr webView, IntPtr param, IntPtr mime, IntPtr initializeFunc, IntPtr getEntryPointsFunc, IntPtr shutdownFunc) : base(webView, param)
		{
			Mime = mime.ToUtf8String();
			InitializeFunc = initializeFunc;
			GetEntryPointsFunc = getEntryPointsFunc;
			ShutdownFunc = shutdownFunc;
		}

		public string Mime { get; }

		public IntPtr InitializeFunc { get; }

		public IntPtr GetEntryPointsFunc { get; }

		public IntPtr ShutdownFunc { get; }
	}

	public class WkeOnPrintEventArgs : WkeViewEventArgs
	{
		public WkeOnPrintEventArgs(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr printParams) : base(webView, param)
		{
			FrameId = frameId;
			PrintParams = printParams;
		}

		public IntPtr FrameId { get; }

		public IntPtr PrintParams { get; }
	}

	/// <summary>
	/// Data is converted with ToUtf8String and Size is stored beside it as a separate int; the
	/// conversion call does not take Size.
	/// </summary>
	public class WkeOnScreenShotEventArgs : WkeViewEventArgs
	{
		public WkeOnScreenShotEventArgs(IntPtr webView, IntPtr param, IntPtr data, int size) : base(webView, param)
		{
			Data = data.ToUtf8String();
			Size = size;
		}

		public string Data { get; }

		public int Size { get; }
	}

	/// <summary>
	/// Unlike the screenshot args, Data stays a raw pointer, so Size is the only length information
	/// handlers get with it.
	/// </summary>
	public class WkeImageBufferToDataUrlEventArgs : WkeViewEventArgs
	{
		public WkeImageBufferToDataUrlEventArgs(IntPtr webView, IntPtr param, IntPtr data, int size) : base(webView, param)
		{
			Data = data;
			Size = size;
		}

		public IntPtr Data { get; }

		public int Size { get; }
	}

	/// <summary>
	/// Url is converted with ToUtf8String here, and Info is kept as a raw pointer.
	/// </summary>
	public class WkeWillMediaLoadEventArgs : WkeViewEventArgs
	{
		public WkeWillMediaLoadEventArgs(IntPtr webView, IntPtr param, IntPtr url, IntPtr info) : base(webView, param)
		{
			Url = url.ToUtf8String();
			Info = info;
		}

		public string Url { get; }

		public IntPtr Info { get; }
	}

	/// <summary>
	/// Mask keeps the WkeWebDragOperation value as passed; the frame, drag data, image and offset
	/// are raw pointers with no conversion.
	/// </summary>
	public class WkeStartDraggingEventArgs : WkeViewEventArgs
	{
		public WkeStartDraggingEventArgs(IntPtr webView, IntPtr param, IntPtr frame, IntPtr data, WkeWebDragOperation mask, IntPtr image, IntPtr dragImageOffset) : base(webView, param)
		{
			Frame = frame;
			Data = data;
			Mask = mask;
			Image = image;
			DragImageOffset = dragImageOffset;
		}

		public IntPtr Frame { get; }

		public IntPtr Data { get; }

		public WkeWebDragOperation Mask { get; }

		public IntPtr Image { get; }

		public IntPtr DragImageOffset { get; }
	}

	/// <summary>
	/// Derives from WkeEventArgs directly and carries a window handle instead of a view pointer, so
	/// it has no WebView.
	/// </summary>
	public class WkeUiThreadRunEventArgs : WkeEventArgs
	{
		public WkeUiThreadRunEventArgs(IntPtr hWnd, IntPtr param)
		{
			HWnd = hWnd;
			Param = param;
		}

		public IntPtr HWnd { get; }

		public IntPtr Param { get; }
	}

	/// <summary>
	/// Holds a reference to the callback delegate, which keeps that delegate reachable by the
	/// garbage collector for as long as this object is reachable.
	/// </summary>
	public class WkeUiThreadPostTaskEventArgs : WkeEventArgs
	{
		public WkeUiThreadPostTaskEventArgs(IntPtr hWnd, WkeUiThreadRunCallback callback, IntPtr param)
		{
			HWnd = hWnd;
			Callback = callback;
			Param = param;
		}

		public IntPtr HWnd { get; }

		public WkeUiThreadRunCallback Callback { get; }

		public IntPtr Param { get; }
	}

	/// <summary>
	/// Type keeps the enum value as passed; Info stays a raw pointer.
	/// </summary>
	public class WkeOtherLoadEventArgs : WkeViewEventArgs
	{
		public WkeOtherLoadEventArgs(IntPtr webView, IntPtr param, WkeOtherLoadType type, IntPtr info) : base(webView, param)
		{
			Type = type;
			Info = info;
		}

		public WkeOtherLoadType Type { get; }

		public IntPtr Info { get; }
	}

	/// <summary>
	/// Type and Step are enum values stored as passed; FrameId and Info stay raw pointers.
	/// </summary>
	public class WkeContextMenuItemClickEventArgs : WkeViewEventArgs
	{
		public WkeContextMenuItemClickEventArgs(IntPtr webView, IntPtr param, WkeOnContextMenuItemClickType type, WkeOnContextMenuItemClickStep step, IntPtr frameId, IntPtr info) : base(webView, param)
		{
			Type = type;
			Step = step;
			FrameId = frameId;
			Info = info;
		}

		public WkeOnContextMenuItemClickType Type { get; }

		public WkeOnContextMenuItemClickStep Step { get; }

		public IntPtr FrameId { get; }

		public IntPtr Info { get; }
	}

	/// <summary>
	/// Net job args carry Ptr rather than a view pointer and so derive from WkeEventArgs; Length is
	/// stored beside the Data pointer, which is not copied.
	/// </summary>
	public class WkeNetJobDataReceivedEventArgs : WkeEventArgs
	{
		public WkeNetJobDataReceivedEventArgs(IntPtr ptr, IntPtr job, IntPtr data, int length)
		{
			Ptr = ptr;
			Job = job;
			Data = data;
			Length = length;
		}

		public IntPtr Ptr { get; }

		public IntPtr Job { get; }

		public IntPtr Data { get; }

		public int Length { get; }
	}

	/// <summary>
	/// Same Ptr and Job pair as the data-received args, with the WkeLoadingResult value in place of
	/// a buffer.
	/// </summary>
	public class WkeNetJobDataFinishEventArgs : WkeEventArgs
	{
		public WkeNetJobDataFinishEventArgs(IntPtr ptr, IntPtr job, WkeLoadingResult result)
		{
			Ptr = ptr;
			Job = job;
			Result = result;
		}

		public IntPtr Ptr { get; }

		public IntPtr Job { get; }

		public WkeLoadingResult Result { get; }
	}

	/// <summary>
	/// Url and FailedReason are both converted through ToWkeUft8String in the constructor, whatever
	/// the value of Result.
	/// </summary>
	public class WkeLoadingFinishEventArgs : WkeViewEventArgs
	{
		public WkeLoadingFinishEventArgs(IntPtr webView, IntPtr param, IntPtr url, WkeLoadingResult result, IntPtr failedReason) : base(webView, param)
		{
			Url = url.ToWkeUft8String();
			Result = result;
			FailedReason = failedReason.ToWkeUft8String();
		}

		public string Url { get; }

		public WkeLoadingResult Result { get; }

		public string FailedReason { get; }
	}

	/// <summary>
	/// The cancelable download args hold only the Url; WkeDownload2EventArgs below carries more
	/// data but has no Cancel.
	/// </summary>
	public class WkeDownloadEventArgs : WkeViewEventArgs, ICancelEventArgs
	{
		public WkeDownloadEventArgs(IntPtr webView, IntPtr param, IntPtr url) : base(webView, param)
		{
			Url = url.ToUtf8String();
		}

		public string Url { get; }

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Three text pointers become strings while Job and DataBind stay raw; ExpectedContentLength is
	/// the int as passed.
	/// </summary>
	public class WkeDownload2EventArgs : WkeViewEventArgs
	{
		public WkeDownload2EventArgs(IntPtr webView, IntPtr param, int expectedContentLength, IntPtr url, IntPtr mime, IntPtr disposition, IntPtr job, IntPtr dataBind) : base(webView, param)
		{
			ExpectedContentLength = expectedContentLength;
			Url = url.ToUtf8String();
			Mime = mime.ToUtf8String();
			Disposition = disposition.ToUtf8String();
			Job = job;
			DataBind = dataBind;
		}

		public int ExpectedContentLength { get; }

		public string Url { get; }

		public string Mime { get; }

		public string Disposition { get; }

		public IntPtr Job { get; }

		public IntPtr DataBind { get; }
	}

	/// <summary>
	/// SourceLine is kept as the unsigned int passed in; message, source name and stack trace are
	/// each converted separately.
	/// </summary>
	public class WkeConsoleEventArgs : WkeViewEventArgs
	{
		public WkeConsoleEventArgs(IntPtr webView, IntPtr param, WkeConsoleLevel level, IntPtr message, IntPtr sourceName, uint sourceLine, IntPtr stackTrace) : base(webView, param)
		{
			Level = level;
			Message = message.ToUtf8String();
			SourceName = sourceName.ToUtf8String();
			SourceLine = sourceLine;
			StackTrace = stackTrace.ToUtf8String();
		}

		public WkeConsoleLevel Level { get; }

		public string Message { get; }

		public string SourceName { get; }

		public uint SourceLine { get; }

		public string StackTrace { get; }
	}

	/// <summary>
	/// Not a WkeViewEventArgs subclass, so it sets its own WebView and has no Param;
	/// ParamOnInThread holds its pointer instead.
	/// </summary>
	public class WkeOnCallUiThreadEventArgs : WkeEventArgs
	{
		public WkeOnCallUiThreadEventArgs(IntPtr webView, IntPtr paramOnInThread)
		{
			WebView = webView;
			ParamOnInThread = paramOnInThread;
		}

		public IntPtr WebView { get; }

		public IntPtr ParamOnInThread { get; }
	}

	/// <summary>
	/// Hands param to the base, so Param carries it, and keeps the WkeOnCallUiThread delegate in
	/// Func.
	/// </summary>
	public class WkeCallUiThreadEventArgs : WkeViewEventArgs
	{
		public WkeCallUiThreadEventArgs(IntPtr webView, WkeOnCallUiThread func, IntPtr param) : base(webView, param)
		{
			Func = func;
		}

		public WkeOnCallUiThread Func { get; }
	}

	/// <summary>
	/// Derives straight from WkeEventArgs and carries only the converted Mime string, with no view
	/// pointer.
	/// </summary>
	public class WkeOnIsMediaPlayerSupportsMimeTypeEventArgs : WkeEventArgs
	{
		public WkeOnIsMediaPlayerSupportsMimeTypeEventArgs(IntPtr mime)
		{
			Mime = mime.ToUtf8String();
		}

		public string Mime { get; }
	}

	/// <summary>
	/// The three request and response pointers are stored raw; none is read or converted here.
	/// </summary>
	public class WkeOnUrlRequestWillRedirectEventArgs : WkeViewEventArgs
	{
		public WkeOnUrlRequestWillRedirectEventArgs(IntPtr webView, IntPtr param, IntPtr oldRequest, IntPtr request, IntPtr redirectResponse) : base(webView, param)
		{
			OldRequest = oldRequest;
			Request = request;
			RedirectResponse = redirectResponse;
		}

		public IntPtr OldRequest { get; }

		public IntPtr Request { get; }

		public IntPtr RedirectResponse { get; }
	}

	public class WkeOnUrlRequestDidReceiveResponseEventArgs : WkeViewEventArgs
	{
		public WkeOnUrlRequestDidReceiveResponseEventArgs(IntPtr webView, IntPtr param, IntPtr request, IntPtr response) : base(webView, param)
		{
			Request = request;
			Response = response;
		}

		public IntPtr Request { get; }

		public IntPtr Response { get; }
	}

	/// <summary>
	/// DataLength is stored beside the Data pointer, which is not copied.
	/// </summary>
	public class WkeOnUrlRequestDidReceiveDataEventArgs : WkeViewEventArgs
	{
		public WkeOnUrlRequestDidReceiveDataEventArgs(IntPtr webView, IntPtr param, IntPtr request, IntPtr data, int dataLength) : base(webView, param)
		{
			Request = request;
			Data = data;
			DataLength = dataLength;
		}

		public IntPtr Request { get; }

		public IntPtr Data { get; }

		public int DataLength { get; }
	}

	/// <summary>
	/// Error is converted to a string; Request stays a raw pointer.
	/// </summary>
	public class WkeOnUrlRequestDidFailEventArgs : WkeViewEventArgs
	{
		public WkeOnUrlRequestDidFailEventArgs(IntPtr webView, IntPtr param, IntPtr request, IntPtr error) : base(webView, param)
		{
			Request = request;
			Error = error.ToUtf8String();
		}

		public IntPtr Request { get; }

		public string Error { get; }
	}

	/// <summary>
	/// FinishTime is kept as the double passed in, with no conversion.
	/// </summary>
	public class WkeOnUrlRequestDidFinishLoadingEventArgs : WkeViewEventArgs
	{
		public WkeOnUrlRequestDidFinishLoadingEventArgs(IntPtr webView, IntPtr param, IntPtr request, double finishTime) : base(webView, param)
		{
			Request = request;
			FinishTime = finishTime;
		}

		public IntPtr Request { get; }

		public double FinishTime { get; }
	}

	/// <summary>
	/// Cancel starts false; Url is converted with ToUtf8String and Job kept raw.
	/// </summary>
	public class WkeLoadUrlBeginEventArgs : WkeViewEventArgs, ICancelEventArgs
	{
		public WkeLoadUrlBeginEventArgs(IntPtr webView, IntPtr param, IntPtr url, IntPtr job) : base(webView, param)
		{
			Url = url.ToUtf8String();
			Job = job;
		}

		public string Url { get; }

		public IntPtr Job { get; }

		public bool Cancel { get; set; }
	}

	/// <summary>
	/// Buf and Len are stored as passed without copying; Cancel is writable as in the begin args.
	/// </summary>
	public class WkeLoadUrlEndEventArgs : WkeViewEventArgs, ICancelEventArgs
	{
		public WkeLoadUrlEndEventArgs(IntPtr webView, IntPtr param, IntPtr url, IntPtr job, IntPtr buf, int len) : base(webView, param)
		{
			Url = url.ToUtf8String();
			Job = job;
			Buf = buf;
			Len = len;
		}

		public string Url { get; }

		public IntPtr Job { get; }

		public IntPtr Buf { get; }

		public int Len { get; }

		public bool Cancel { get; set; }
	}

	public class WkeLoadUrlFailEventArgs : WkeViewEventArgs
	{
		public WkeLoadUrlFailEventArgs(IntPtr webView, IntPtr param, IntPtr url, IntPtr job) : base(webView, param)
		{
			Url = url.ToUtf8String();
			Job = job;
		}

		public string Url { get; }

		public IntPtr Job { get; }
	}

	/// <summary>
	/// ExtensionGroup and WorldId are stored as passed ints; FrameId and Context stay raw pointers.
	/// </summary>
	public class WkeDidCreateScriptContextEventArgs : WkeViewEventArgs
	{
		public WkeDidCreateScriptContextEventArgs(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr context, int extensionGroup, int worldId) : base(webView, param)
		{
			FrameId = frameId;
			Context = context;
			ExtensionGroup = extensionGroup;
			WorldId = worldId;
		}

		public IntPtr FrameId { get; }

		public IntPtr Context { get; }

		public int ExtensionGroup { get; }

		public int WorldId { get; }
	}

	public class WkeWillReleaseScriptContextEventArgs : WkeViewEventArgs
	{
		public WkeWillReleaseScriptContextEventArgs(IntPtr webView, IntPtr param, IntPtr frameId, IntPtr context, int worldId) : base(webView, param)
		{
			FrameId = frameId;
			Context = context;
			WorldId = worldId;
		}

		public IntPtr FrameId { get; }

		public IntPtr Context { get; }

		public int WorldId { get; }
	}

	/// <summary>
	/// Cancelable, with the same converted Url and raw Job pair as the load-url args.
	/// </summary>
	public class WkeNetResponseEventArgs : WkeViewEventArgs, ICancelEventArgs
	{
		public WkeNetResponseEventArgs(IntPtr webView, IntPtr param, IntPtr url, IntPtr job) : base(webView, param)
		{
			Url = url.ToUtf8String();
			Job = job;
		}

		public string Url { get; }

		public IntPtr Job { get; }

		public bool Cancel { get; set; }
	}

	public class WkeOnNetGetFaviconEventArgs : WkeViewEventArgs
	{
		public WkeOnNetGetFaviconEventArgs(IntPtr webView, IntPtr param, IntPtr url, IntPtr buf) : base(webView, param)
		{
			Url = url.ToUtf8String();
			Buf = buf;
		}

		public string Url { get; }

		public IntPtr Buf { get; }
	}

	/// <summary>
	/// Base for window events, holding a web window pointer and param apart from the view args, so
	/// window handlers get no WebView property.
	/// </summary>
	public class WkeWindowEventArgs : WkeEventArgs
	{
		public WkeWindowEventArgs(IntPtr webWindow, IntPtr param)
		{
			WebWindow = webWindow;
			Param = param;
		}

		public IntPtr WebWindow { get; }

		public IntPtr Param { get; }
	}

	/// <summary>
	/// Adds no members; the closing and destroy types differ only by type.
	/// </summary>
	public class WkeWindowClosingEventArgs : WkeWindowEventArgs
	{
		public WkeWindowClosingEventArgs(IntPtr webWindow, IntPtr param) : base(webWindow, param)
		{
		}
	}

	public class WkeWindowDestroyEventArgs : WkeWindowEventArgs
	{
		public WkeWindowDestroyEventArgs(IntPtr webWindow, IntPtr param) : base(webWindow, param)
		{
		}
	}

	/// <summary>
	/// RectCount is stored beside the Rects pointer; nothing here reads the rectangles.
	/// </summary>
	public class WkeDraggableRegionsChangedEventArgs : WkeViewEventArgs
	{
		public WkeDraggableRegionsChangedEventArgs(IntPtr webView, IntPtr param, IntPtr rects, int rectCount) : base(webView, param)
		{
			Rects = rects;
			RectCount = rectCount;
		}

		public IntPtr Rects { get; }

		public int RectCount { get; }
	}

	/// <summary>
	/// Base for the JS callback args, keeping the Es pointer; JsFinalizeEventArgs derives from
	/// WkeEventArgs instead and so has no Es.
	/// </summary>
	public class WkeJsEventArgs : WkeEventArgs
	{
		public WkeJsEventArgs(IntPtr es)
		{
			Es = es;
		}

		public IntPtr Es { get; }
	}

	public class WkeJsNativeFunctionEventArgs : WkeJsEventArgs
	{
		public WkeJsNativeFunctionEventArgs(IntPtr es, IntPtr param) : base(es)
		{
			Param = param;
		}

		public IntPtr Param { get; }
	}

	/// <summary>
	/// JsValue is kept as a ushort and PropertyName as a raw pointer, unconverted, unlike the
	/// string members of the view args.
	/// </summary>
	public class JsGetPropertyEventArgs : WkeJsEventArgs
	{
		public JsGetPropertyEventArgs(IntPtr es, ushort jsValue, IntPtr propertyName) : base(es)
		{
			JsValue = jsValue;
			PropertyName = propertyName;
		}

		public ushort JsValue { get; }

		public IntPtr PropertyName { get; }
	}

	/// <summary>
	/// Same JsValue and PropertyName pair as the get args, plus a second ushort in Value.
	/// </summary>
	public class JsSetPropertyEventArgs : WkeJsEventArgs
	{
		public JsSetPropertyEventArgs(IntPtr es, ushort jsValue, IntPtr propertyName, ushort value) : base(es)
		{
			JsValue = jsValue;
			PropertyName = propertyName;
			Value = value;
		}

		public ushort JsValue { get; }

		public IntPtr PropertyName { get; }

		public ushort Value { get; }
	}

	/// <summary>
	/// ArgCount is stored beside the Args pointer; nothing here reads the arguments.
	/// </summary>
	public class JsCallAsFunctionEventArgs : WkeJsEventArgs
	{
		public JsCallAsFunctionEventArgs(IntPtr es, ushort jsValue, IntPtr args, int argCount) : base(es)
		{
			JsValue = jsValue;
			Args = args;
			ArgCount = argCount;
		}

		public ushort JsValue { get; }

		public IntPtr Args { get; }

		public int ArgCount { get; }
	}

	/// <summary>
	/// Carries only Data and, since it does not derive from WkeJsEventArgs, has no Es.
	/// </summary>
	public class JsFinalizeEventArgs : WkeEventArgs
	{
		public JsFinalizeEventArgs(IntPtr data)
		{
			Data = data;
		}

		public IntPtr Data { get; }
	}
}
