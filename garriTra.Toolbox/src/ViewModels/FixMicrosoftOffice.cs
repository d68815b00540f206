/*
 * Finds installed POWERPNT.exe copies by reading each Office version's InstallRoot Path from both
 * the 32-bit and 64-bit registry views. For each copy it reports the executable's path, bitness
 * and product version. Check succeeds when at least one copy is found, and the fix opens the
 * Office website.
 */
using garriTra.Helpers.WebHelper;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using Microsoft.Win32;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;

namespace garriTra.Toolbox.ViewModels
{
    public class FixMicrosoftOffice : FixItemInfo
    {
        public override FixType CheckFixType => FixType.MicrosoftOffice;

        internal override void Check()
        {
            // ToList runs the deferred query once, so Any and Join do not repeat the registry and
            // file lookups.
            var powerpoints = GetPowerPointInfos().ToList();
            if (powerpoints.Any())
            {
                Status = StatusType.Success;
                Information = string.Join("\n----\n", powerpoints);
                return;
            }
            Status = StatusType.Failed;
            Information = Resources.Toolbox_NoOffice;
        }

        [DllImport("kernel32.dll", EntryPoint = "GetBinaryType")]
        static extern bool GetBinaryType(string lpApplicationName, ref int lpBinaryType);

        private bool Is32BitExeFile(string path)
        {
            // GetBinaryType writes the executable's type here; 0 is the Win32 code for a 32-bit
            // Windows binary, and the caller reports any other code as 64-bit.
            var lpBinaryType = 0;
            GetBinaryType(path, ref lpBinaryType);
            return lpBinaryType == 0;
        }

        private IEnumerable<string> GetPowerPointInfos()
        {
            var officeVersions = new[] {
                @"SOFTWARE\\Microsoft\Office\12.0\PowerPoint\InstallRoot",
                @"SOFTWARE\Microsoft\Office\14.0\PowerPoint\InstallRoot",
                @"SOFTWARE\Microsoft\Office\15.0\PowerPoint\InstallRoot",
                @"SOFTWARE\Microsoft\Office\16.0\PowerPoint\InstallRoot"
            };

            // Each of the four version keys is opened in both views, giving up to eight Path
            // values; absent keys or values yield null and are filtered out next.
            var paths = officeVersions.SelectMany(subKeyPath => new[] {
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32),
                    RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                }.Select(key => key.OpenSubKey(subKeyPath)?.GetValue("Path") as string))
                .Where(s => !string.IsNullOrEmpty(s))
                .Select(s =>
                {
                    var filename = Path.Combine(s, "POWERPNT.exe");
                    var bit = Is32BitExeFile(filename) ? 32 : 64;
                    var version = GetOfficeVersion(filename);
                    return string.Format(Resources.Toolbox_OfficeInfo, filename, bit, version);
                })
                .Distinct();

            return paths;
        }

        public string GetOfficeVersion(string path)
        {
            // FileVersionInfo.GetVersionInfo throws FileNotFoundException when no file exists at
            // path.
            var versionInfo = FileVersionInfo.GetVersionInfo(path);
            return versionInfo.ProductVersion;
        }

        internal override void ExecuteFixCommand()
        {
            UrlHelper.OpenUrl("https://www.office.com/");
        }
    }
}
