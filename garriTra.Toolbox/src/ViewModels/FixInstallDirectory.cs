/*
 * Looks up the lorneRix Tools install in the current user's registry and reports its path and
 * version, or fails with a download hint; the fix opens a web page.
 */
using System.IO;

using garriTra.Helpers.WebHelper;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixInstallDirectory : FixItemInfo
    {
        public readonly string SubKey = @"SOFTWARE\lorneRix\lorneRix Tools\";
        public override FixType CheckFixType => FixType.InstallDirectory;

        internal override void Check()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(SubKey, true))
            {
                // Path and Version must both exist as string values; a missing key, a missing
                // value or a non-string value falls through to Failed.
                if (key?.GetValue("Path") is string versionPath)
                {
                    if (key?.GetValue("Version") is string version)
                    {
                        Status = StatusType.Success;
                        // Resources.Toolbox_lorneRixInfo takes {0} as the path and {1} as the
                        // version.
                        Information = string.Format(Resources.Toolbox_lorneRixInfo, versionPath, version);
                        return;
                    }
                }
                Status = StatusType.Failed;
                Solution = Resources.Toolbox_DownloadiSlide;
            }
        }

        internal override void ExecuteFixCommand()
        {
            UrlHelper.OpenUrl("https://www.service.example/");
        }
    }
}
