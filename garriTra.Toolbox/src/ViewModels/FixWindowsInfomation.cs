/*
 * Reports the operating system caption read from WMI and whether the system is 64-bit or 32-bit;
 * it has no fix action.
 */
using System;
using System.Management;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;

namespace garriTra.Toolbox.ViewModels
{
    public class FixWindowsInfomation : FixItemInfo
    {
        public override FixType CheckFixType => FixType.Windows;
        internal override void Check()
        {
            try
            {
                // The caption and the bitness fill the resource's format arguments in that order;
                // any exception from the WMI query or from formatting switches to the error text.
                Information = string.Format(Resources.Toolbox_WindowsInfo,
                    GetSystem(),
                    Environment.Is64BitOperatingSystem ? 64 : 32);
                Status = StatusType.Success;
            }
            catch (Exception)
            {
                Status = StatusType.Failed;
                Information = Resources.Toolbox_WindowsInfoError;
            }
        }

        internal override void ExecuteFixCommand()
        { }

        private static string GetSystem()
        {
            // Stays empty if the query returns no objects.
            var productName = string.Empty;
            var searcher = new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem");
            using (var pc = searcher.Get())
            {
                foreach (var baseObject in pc)
                {
                    var managementObject = (ManagementObject)baseObject;
                    // A null Caption throws here, and Check's catch turns that into Failed.
                    productName = managementObject["Caption"].ToString();
                    // Only the first operating system object is used.
                    break;
                }
            }
            return productName;
        }
    }
}
