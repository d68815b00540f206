using System;

namespace Miniblink.Core
{
    // Values as the engine's C API (wke.h) defines them.

    public enum WkeNavigationType
    {
        /// <summary>
        /// These numbers cross to native code as ints; renumbering any member breaks the engine's
        /// reading.
        /// </summary>
        LinkClick = 0,
        FormSubmit = 1,
        BackForward = 2,
        Reload = 3,
        FormResubmit = 4,
        Other = 5
    }

    public enum WkeLoadingResult
    {
        Succeeded = 0,
        Failed = 1,
        Canceled = 2
    }

    /// <summary>
    /// The engine takes the Win32 mouse message numbers.
    /// </summary>
    public enum WkeMouseMsg
    {
        /// <summary>
        /// Contiguous from 0x0200 to 0x020A, the Win32 numbers the engine expects unchanged.
        /// </summary>
        MouseMove = 0x0200,
        LButtonDown = 0x0201,
        LButtonUp = 0x0202,
        LButtonDblClk = 0x0203,
        RButtonDown = 0x0204,
        RButtonUp = 0x0205,
        RButtonDblClk = 0x0206,
        MButtonDown = 0x0207,
        MButtonUp = 0x0208,
        MButtonDblClk = 0x0209,
        MouseWheel = 0x020A
    }

    [Flags]
    public enum WkeMouseFlags
    {
        /// <summary>
        /// Flags combine bitwise, for example LButton | Shift gives 0x05.
        /// </summary>
        LButton = 0x01,
        RButton = 0x02,
        Shift = 0x04,
        Control = 0x08,
        MButton = 0x10
    }

    public enum WkeCursorInfoType
    {
        Pointer = 0,
        Cross = 1,
        Hand = 2,
        IBeam = 3,
        Wait = 4,
        Help = 5,
        EastResize = 6,
        NorthResize = 7,
        NorthEastResize = 8,
        NorthWestResize = 9,
        SouthResize = 10,
        SouthEastResize = 11,
        SouthWestResize = 12,
        WestResize = 13,
        NorthSouthResize = 14,
        EastWestResize = 15,
        NorthEastSouthWestResize = 16,
        NorthWestSouthEastResize = 17,
        ColumnResize = 18,
        RowResize = 19
    }

    [Flags]
    public enum WkeWebDragOperation : uint
    {
        None = 0,
        Copy = 1,
        Link = 2,
        Generic = 4,
        Private = 8,
        Move = 16,
        Delete = 32,
        /// <summary>
        /// Every sets all 32 bits, including bits no member names, so HasFlag answers true for
        /// every member; the uint backing type lets it fit.
        /// </summary>
        Every = uint.MaxValue
    }

    public enum WkeProxyType
    {
        None = 0,
        Http = 1,
        Socks4 = 2,
        Socks4A = 3,
        Socks5 = 4,
        Socks5HostName = 5
    }

    [Flags]
    public enum WkeMenuItemId
    {
        /// <summary>
        /// Numbering starts at 1 &lt;&lt; 1, so bit 0 is unused; SelectedAll is 2 and SaveImage is
        /// 4096.
        /// </summary>
        SelectedAll = 1 << 1,
        SelectedText = 1 << 2,
        Undo = 1 << 3,
        CopyImage = 1 << 4,
        InspectElementAt = 1 << 5,
        Cut = 1 << 6,
        Paste = 1 << 7,
        Print = 1 << 8,
        GoForward = 1 << 9,
        GoBack = 1 << 10,
        Reload = 1 << 11,
        SaveImage = 1 << 12
    }

    public enum WkeCookieCommand
    {
        ClearAllCookies = 0,
        ClearSessionCookies = 1,
        FlushCookiesToFile = 2,
        ReloadCookiesFromFile = 3
    }

    public enum WkeRequestType
    {
        Invalidation = 0,
        Get = 1,
        Post = 2,
        Put = 3
    }

    public enum WkeConsoleLevel
    {
        /// <summary>
        /// Numbering starts at 1, so default(WkeConsoleLevel), which is 0, matches no member.
        /// </summary>
        Log = 1,
        Warning = 2,
        Error = 3,
        Debug = 4,
        Info = 5,
        RevokedError = 6
    }

    public enum WkeOtherLoadType
    {
        DidStartLoading = 0,
        DidStopLoading = 1,
        DidNavigate = 2,
        DidNavigateInPage = 3,
        DidGetResponseDetails = 4,
        DidGetRedirectRequest = 5,
        DidPostRequest = 6
    }

    public enum WkeOnContextMenuItemClickType
    {
        /// <summary>
        /// Print is the only click type defined.
        /// </summary>
        Print = 0x01
    }

    public enum WkeOnContextMenuItemClickStep
    {
        Show = 0x01,
        Click = 0x02
    }

    /// <summary>
    /// What a download callback answers: drop the download, or let the engine keep its data.
    /// </summary>
    public enum WkeDownloadOpt
    {
        /// <summary>
        /// Cancel is 0, so an uninitialized answer cancels the download.
        /// </summary>
        Cancel = 0,
        CacheData = 1
    }

    public enum JsType
    {
        /// <summary>
        /// Numbers follow the engine's type codes; do not reorder.
        /// </summary>
        Number = 0,
        String = 1,
        Boolean = 2,
        Object = 3,
        Function = 4,
        Undefined = 5,
        Array = 6,
        Null = 7
    }
}
