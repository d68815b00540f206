/*
 * Compares the VSTO runtime's registry Version string against a minimum and passes only at or
 * above it; the fix opens a download page.
 */
using System;
using garriTra.Helpers.WebHelper;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixVisualStudioToolsForOffice : FixItemInfo
    {
        private readonly Version _vstoVersion = new Version("10.0.60724");
        private const string SubKey = @"SOFTWARE\Microsoft\VSTO Runtime Setup\v4R\";
        public override FixType CheckFixType => FixType.VisualStudioToolsForOffice;

        internal override void Check()
        {
            using (var subKey = Registry.LocalMachine.OpenSubKey(SubKey))
            {
                if (subKey?.GetValue("Version") is string update)
                {
                    // Version compares component by component: 10.0.60724.0 passes because its
                    // revision 0 exceeds the minimum's unset revision, while 10.0.50903 fails. A
                    // string that cannot be parsed makes the constructor throw out of Check.
                    if (new Version(update) >= _vstoVersion)
                    {
                        Status = StatusType.Success;
                        return;
                    }
                    Status = StatusType.Failed;
                    Solution = Resources.Toolbox_NoVSTO;
                }
                else
                {
                    // A missing key, or a Version that is not a string, gives the same result as a
                    // runtime that is too old.
                    Status = StatusType.Failed;
                    Solution = Resources.Toolbox_NoVSTO;
                }
            }
        }

        internal override void ExecuteFixCommand()
        {
            UrlHelper.OpenUrl("https://www.microsoft.com/download/details.aspx?id=48217");
        }
    }
}
