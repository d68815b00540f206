/*
 * Checks and sets RequireAddinSig under the Security key of Office versions 11.0 through 16.0 in
 * the current user's hive; a value of 0 counts as trusted.
 */
using System;
using System.Linq;

using garriTra.Toolbox.Models;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixTrustAddIn : FixItemInfo
    {
        public readonly string[] Subkeys = new[]
                                           {
                                               @"Software\Microsoft\Office\11.0\PowerPoint\Security\",
                                               @"Software\Microsoft\Office\12.0\PowerPoint\Security\",
                                               @"Software\Microsoft\Office\13.0\PowerPoint\Security\",
                                               @"Software\Microsoft\Office\14.0\PowerPoint\Security\",
                                               @"Software\Microsoft\Office\15.0\PowerPoint\Security\",
                                               @"Software\Microsoft\Office\16.0\PowerPoint\Security\"
                                           };
        public override FixType CheckFixType => FixType.TrustAddIn;

        internal override void Check()
        {
            // Any stops at the first version whose value is the DWORD 0, so later keys are not
            // opened; one such version is enough for Success, and missing keys or values never
            // match.
            var anyTrusted = Subkeys.Where(s =>
                 {
                     using (var subKey = Registry.CurrentUser.OpenSubKey(s, true))
                     {
                         var regKey = subKey?.GetValue("RequireAddinSig") as int?;
                         return regKey == 0;
                     }
                 }).Any();
            Status = anyTrusted ? StatusType.Success : StatusType.Repairable;
        }

        internal override void ExecuteFixCommand()
        {
            try
            {
                // Only versions whose Security key already exists get the value; absent keys are
                // not created, and Success is set even when none was present.
                foreach (var subKeyPath in Subkeys)
                {
                    using (var subKey = Registry.CurrentUser.OpenSubKey(subKeyPath, true))
                    {
                        subKey?.SetValue("RequireAddinSig", 0, RegistryValueKind.DWord);
                    }
                }
                Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                // The exception text goes to Information; keys written before the failure keep
                // their new value.
                Information = ex.ToString();
                Status = StatusType.Failed;
            }
        }
    }
}
