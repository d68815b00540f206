/*
 * Checks that WMI can answer a Win32_Processor query and that its service is running. The fix sets
 * the service to start automatically, both in its Winmgmt registry value and through
 * ServiceHelper, then starts it.
 */
using System;
using System.ServiceProcess;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using garriTra.Toolbox.Helpers;
using Microsoft.Win32;
using System.Management;

namespace garriTra.Toolbox.ViewModels
{
    public class FixWindowsManagementInstrumentation : FixItemInfo
    {
        /// <summary>
        /// ServiceController accepts this display name as well as the short service name.
        /// </summary>
        private readonly string ServiceName = "Windows Management Instrumentation";
        private readonly string WmiRegistryKey = @"SYSTEM\CurrentControlSet\services\Winmgmt";
        public override FixType CheckFixType => FixType.WindowsManagementInstrumentation;

        internal override void Check()
        {
            try
            {
                var wmi = new ManagementClass("Win32_Processor");
                // Any failure creating the class or fetching instances gives Repairable without
                // checking the service.
                wmi.GetInstances();
            }
            catch (Exception)
            {
                Status = StatusType.Repairable;
                return;
            }

            var sc = new ServiceController(ServiceName);
            var serviceStatus = sc.Status;
            // Every state other than Running, such as Stopped or StartPending, counts as
            // Repairable.
            if (serviceStatus == ServiceControllerStatus.Running)
            {
                Status = StatusType.Success;
            }
            else
            {
                Status = StatusType.Repairable;
            }
        }

        internal override void ExecuteFixCommand()
        {
            try
            {
                using (var key = Registry.LocalMachine.OpenSubKey(WmiRegistryKey, true))
                {
                    // 2 is the registry's automatic-start value for a service; nothing is written
                    // if the key is absent.
                    key?.SetValue("Start", 2, RegistryValueKind.DWord);
                }
                var sc = new ServiceController(ServiceName);
                ServiceHelper.ChangeStartMode(sc, ServiceStartMode.Automatic);
                // Start is called only after the start mode change. Any exception along the way,
                // including a denied registry write, ends in Failed with its text in Information.
                sc.Start();
                Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                Information = ex.ToString();
                Status = StatusType.Failed;
            }
        }
    }
}
