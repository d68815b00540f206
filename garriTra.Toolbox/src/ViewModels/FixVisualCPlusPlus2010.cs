/*
 * Checks for the Visual C++ 2010 runtime by requiring a string Version value under two fixed
 * installer product keys in the local machine hive; the fix opens two download pages in the
 * browser.
 */
using System.Linq;
using garriTra.Helpers.WebHelper;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixVisualCPlusPlus2010 : FixItemInfo
    {
        public override FixType CheckFixType => FixType.VisualCPlusPlus2010;
        internal override void Check()
        {
            var vc10CheckSubkeys = new[] {
                @"SOFTWARE\Classes\Installer\Products\1926E8D15D0BCE53481466615F760A7F\",
                @"SOFTWARE\Classes\Installer\Products\1D5E3C0FEDA1E123187686FED06E995A\"
            };
            // All needs every key: a missing key, or a Version that is not a string, makes the
            // check Failed, and evaluation stops at the first miss.
            if (vc10CheckSubkeys.All(subKey =>
            {
                using (var key = Registry.LocalMachine.OpenSubKey(subKey))
                    return key?.GetValue("Version") is string;
            }))
            {
                Status = StatusType.Success;
                return;
            }

            Status = StatusType.Failed;
            Solution = Resources.Toolbox_NoVCPlusPlus;
        }

        internal override void ExecuteFixCommand()
        {
            UrlHelper.OpenUrl("https://www.microsoft.com/download/details.aspx?id=5555");
            // The second page opens right after the first; nothing here rechecks the result.
            UrlHelper.OpenUrl("https://www.microsoft.com/download/details.aspx?id=14632");
        }
    }
}
