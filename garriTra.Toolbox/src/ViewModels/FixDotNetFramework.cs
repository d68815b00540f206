/*
 * Reads the .NET Framework 4 Release DWORD from the local machine hive and passes only when it
 * reaches a fixed minimum; the fix opens a download page in the browser.
 */
using Microsoft.Win32;
using garriTra.Helpers.WebHelper;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;

namespace garriTra.Toolbox.ViewModels
{
    public class FixDotNetFramework : FixItemInfo
    {
        /// <summary>
        /// Minimum Release value: for example 378388 gives Failed, while 378389 or any higher value
        /// gives Success.
        /// </summary>
        private readonly int DotNetFrameworkVersion = 378389;
        private const string SubKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\";

        public override FixType CheckFixType => FixType.DotNetFramework;

        internal override void Check()
        {
            using (var subKey = Registry.LocalMachine.OpenSubKey(SubKey))
            {
                var release = subKey?.GetValue("Release");
                int releaseKey;

                // A missing key, a missing value or a non-integer value ends here as Failed, with
                // the same Solution as a release that is too low.
                if (release is int value)
                    releaseKey = value;
                else
                {
                    Status = StatusType.Failed;
                    Solution = Resources.Toolbox_NoNetFramework;
                    return;
                }

                if (releaseKey >= DotNetFrameworkVersion)
                {
                    Status = StatusType.Success;
                }
                else
                {
                    Status = StatusType.Failed;
                    Solution = Resources.Toolbox_NoNetFramework;
                }
            }
        }

        internal override void ExecuteFixCommand()
        {
            UrlHelper.OpenUrl("https://www.microsoft.com/en-us/download/details.aspx?id=30653");
        }
    }
}
