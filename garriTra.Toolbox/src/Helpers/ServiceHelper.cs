using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace garriTra.Toolbox.Helpers
{
    /// <summary>
    /// Sets a service's start mode, which ServiceController cannot do (advapi32 ChangeServiceConfig).
    /// </summary>
    public static class ServiceHelper
    {
        private const uint SERVICE_NO_CHANGE = 0xFFFFFFFF;

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ChangeServiceConfig(IntPtr hService, uint nServiceType, uint nStartType, uint nErrorControl,
            string lpBinaryPathName, string lpLoadOrderGroup, IntPtr lpdwTagId, string lpDependencies,
            string lpServiceStartName, string lpPassword, string lpDisplayName);

        /// <summary>
        /// ServiceStartMode's values are the SERVICE_*_START codes; without the right to change the
        /// service's configuration it throws.
        /// </summary>
        public static void ChangeStartMode(ServiceController serviceController, ServiceStartMode mode)
        {
            if (!ChangeServiceConfig(serviceController.ServiceHandle.DangerousGetHandle(), SERVICE_NO_CHANGE, (uint)mode,
                    SERVICE_NO_CHANGE, null, null, IntPtr.Zero, null, null, null, null))
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }
    }
}
