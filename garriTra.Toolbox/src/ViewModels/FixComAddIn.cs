/*
 * Checks and sets the add-in's LoadBehavior value in the current user's Office add-ins key, where
 * 3 counts as correct.
 */
using garriTra.Toolbox.Models;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixComAddIn : FixItemInfo
    {
        public override FixType CheckFixType => FixType.ComAddIn;

        internal override void Check()
        {
            var addinKey = Registry.CurrentUser.OpenSubKey(SubKey, true);
            // The as int? cast yields null for a missing key, a missing value or a non-DWORD
            // value, and each of these gives Repairable.
            var loadBehavior = addinKey?.GetValue("LoadBehavior") as int?;
            Status = loadBehavior == 3 ? StatusType.Success : StatusType.Repairable;
        }

        internal override void ExecuteFixCommand()
        {
            using (var addinKey = Registry.CurrentUser.OpenSubKey(SubKey, true))
            {
                // Writes 3 as a DWORD only if the key already exists; the key is not created here.
                addinKey?.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            }
            Status = StatusType.Success;
        }

        private const string SubKey = @"SOFTWARE\Microsoft\Office\PowerPoint\AddIns\garriTra.Public";
    }
}
