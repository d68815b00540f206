/*
 * Declares P/Invoke bindings to a native SDK library for login, logout, login status, device ID
 * and payment, plus the delegate types the native side calls back through. A static constructor
 * first loads the copy of the DLL that matches the process architecture, so the DllImport calls
 * resolve to that already-loaded module by name.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
namespace ExternalSdk.Lenovo
{
    public static class LenovoSdk
    {
        private const string DllName = "LYSDK2.dll";

        /// <summary>
        /// The native side holds these callback pointers, so callers must keep each delegate
        /// instance referenced for as long as the SDK may invoke it.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void LoginCallback(IntPtr loginInfo);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate void LogoutCallback(int errorCode);

        [UnmanagedFunctionPointer(CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public delegate void PayStatusCallback(int nRetCode, string orderNum);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        [PreserveSig]
        private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPTStr)][In] string lpFileName);

        [DllImport("LYSDK2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_LidInit(string appInfo, LoginCallback loginListener, LogoutCallback logoutListener);

        [DllImport("LYSDK2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_LidClose();

        /// <summary>
        /// The SDK writes the ID into the StringBuilder, whose capacity should be at least bufLen.
        /// </summary>
        [DllImport("LYSDK2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_GetDeviceID(string appInfo, StringBuilder devicesId, int bufLen);

        [DllImport("LYSDK2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_LidGetLoginStatus(StringBuilder loginInfo, int bufLen);

        [DllImport("LYSDK2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_LidLogin(IntPtr hwndParent);

        [DllImport("LYSDK2.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_LidLogout();

        /// <summary>
        /// The result is written into outBuffer up to bufLen, and payment status arrives later
        /// through payStatusCallback.
        /// </summary>
        [DllImport("LYSDK2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_PayByToken(IntPtr hwndParent, string prikey, byte[] inParam, string token, StringBuilder outBuffer, int bufLen, PayStatusCallback payStatusCallback);

        [DllImport("LYSDK2.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern int LYSDK_PayByDeviceID(IntPtr hwndParent, string prikey, byte[] inParam, StringBuilder outBuffer, int bufLen, PayStatusCallback payStatusCallback);

        static LenovoSdk()
        {
            // IntPtr.Size is 8 in a 64-bit process, giving "x64", and 4 in a 32-bit one, giving
            // "x86".
            var arch = IntPtr.Size == 8 ? "x64" : "x86";
            // In a 64-bit process this gives <assembly folder>\runtimes\win-x64\lenovo\LYSDK2.dll.
            var path1 = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "runtimes", $"win-{arch}", "lenovo", "LYSDK2.dll");
            LoadLibrary(path1);
        }
    }
}
