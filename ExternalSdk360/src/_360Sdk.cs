/*
 * Binds a native payment library through P/Invoke. The static constructor runs before the first
 * call to any imported method and loads the DLL for the process's architecture from a folder next
 * to this assembly, so that module is already in the process when the imports named by DllName are
 * resolved. Callers pass EnvInfo to initialise, then an OrderRequest to the synchronous or
 * asynchronous pay call, and use the ticket number from the responses or callbacks to cancel.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace ExternalSdk._360;

public static class _360Sdk{
    /// <summary>
    /// A base name with no path, so resolving it depends on the static constructor having loaded
    /// the file first.
    /// </summary>
    private const string DllName = "360Lysdk";

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true, BestFitMapping = false, ThrowOnUnmappableChar = true)]
    static extern IntPtr LoadLibrary([In] [MarshalAs(UnmanagedType.LPTStr)] string lpFileName);

    /// <summary>
    /// Pack = 1 removes all padding, so the field order and the SizeConst values must match the
    /// native layout exactly. ByValTStr stores each string inline as SizeConst UTF-16 characters,
    /// and longer strings are cut short to make room for the terminator.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct OrderResponse2
    {
        /// <summary>
        /// Nothing here sets dwSize; the struct is filled by native code through the out parameter
        /// or the callback.
        /// </summary>
        public uint dwSize;
        public uint dwTicket;
        public uint nErrno;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string wszMsg;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
        public string wszQrCode;
        public uint dwAmount;
        public long tExpireTime;
        public uint dwLive;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 33)]
        public string wszTraceId;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct EnvInfo
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string wszAppId;
        public ulong u64Qid;

        public EnvInfo(string appId, ulong qid)
        {
            // Marshal.SizeOf gives the unmanaged size: 4 + 128×2 + 8 = 268 bytes.
            dwSize = (uint)Marshal.SizeOf(typeof(EnvInfo));
            wszAppId = appId;
            u64Qid = qid;
        }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public struct OrderRequest
    {
        public uint dwSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszOrderId;
        public uint dwAmount;
        public long tOrderCreateTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszUserId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 40)]
        public string wszProductId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 400)]
        public string wszProductDescription;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string wszAttach;
        public uint dwDeductionType;
        public uint dwDeductionAmount;
        public uint dwDeductionPeriod;
        public long tFirstDeductionTime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
        public string wszContractNotify;

        public OrderRequest(string wszOrderId, uint dwAmount, long tOrderCreateTime, string wszUserId, string wszProductId, string wszProductDescription, string wszAttach, uint dwDeductionType, uint dwDeductionAmount, uint dwDeductionPeriod, long tFirstDeductionTime, string wszContractNotify)
        {
            // The unmanaged size works out as 4 + 80 + 4 + 8 + 80 + 80 + 800 + 256 + 12 + 8 + 2048
            // = 3380 bytes.
            dwSize = (uint)Marshal.SizeOf(typeof(OrderRequest));
            this.wszOrderId = wszOrderId;
            this.dwAmount = dwAmount;
            this.tOrderCreateTime = tOrderCreateTime;
            this.wszUserId = wszUserId;
            this.wszProductId = wszProductId;
            this.wszProductDescription = wszProductDescription;
            this.wszAttach = wszAttach;
            this.dwDeductionType = dwDeductionType;
            this.dwDeductionAmount = dwDeductionAmount;
            this.dwDeductionPeriod = dwDeductionPeriod;
            this.tFirstDeductionTime = tFirstDeductionTime;
            this.wszContractNotify = wszContractNotify;
        }
    }

    /// <summary>
    /// The marshaller keeps a delegate passed as a function pointer alive only for the length of
    /// the call, so the caller must hold a reference for as long as native code may still invoke
    /// it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void OrderResultCallback(uint dwTicket, ref OrderResponse2 fpOrderResponse);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void PayStatusCallback(uint dwTicket, int iOrderStatus, int iPayChanel);

    static _360Sdk()
    {
        // IntPtr.Size is 8 in a 64-bit process, which picks the path runtimes\win-x64\...;
        // otherwise win-x86 is used.
        string wszLyPath = IntPtr.Size == 8 ? "x64" : "x86";
        // The path is built from the assembly's location rather than from the working directory.
        // LoadLibrary adds ".dll" because the name has no extension.
        LoadLibrary(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), $"runtimes\\win-{wszLyPath}\\360\\360Lysdk"));
    }

    [DllImport(DllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern int SDK360_Init([In] ref EnvInfo envInfo);

    [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
    public static extern int SDK360_UnInit();

    /// <summary>
    /// Blocks until native code fills orderResponse; payStatusCallBack receives status updates for
    /// the ticket.
    /// </summary>
    [DllImport(DllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern uint SDK360_Pay([In] ref OrderRequest orderRequest, out OrderResponse2 orderResponse, [MarshalAs(UnmanagedType.FunctionPtr)] PayStatusCallback payStatusCallBack);

    /// <summary>
    /// Returns without a response; the result arrives later through orderResultCallback.
    /// </summary>
    [DllImport(DllName, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    public static extern uint SDK360_AsyncPay([In] ref OrderRequest orderRequest, [MarshalAs(UnmanagedType.FunctionPtr)] OrderResultCallback orderResultCallback, [MarshalAs(UnmanagedType.FunctionPtr)] PayStatusCallback payStatusCallBack);

    [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
    public static extern int SDK360_CancelPay(uint dwTicket);
}
