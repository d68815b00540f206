using System.Runtime.InteropServices;

namespace Miniblink.Core
{
    /// <summary>
    /// Proxy settings as the engine reads them: fixed-size ANSI text fields, so longer values are
    /// cut to the field size less the terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct WkeProxy
    {
        public WkeProxyType Type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string HostName;

        public ushort Port;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string UserName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string Password;
    }
}
