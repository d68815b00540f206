/*
 * Checks and repairs the add-in's COM registration in one registry hive. The check requires the
 * CLSID key in both the 32-bit and 64-bit views plus a complete Office add-in entry. The fix calls
 * the registration helpers with the assembly and both loader DLLs from the application folder.
 * FixRegAsm works on the current user's hive; FixRegAsmAdmin reuses the same logic on the local
 * machine hive by changing CurrentRegistryHive in its constructor.
 */
using System;
using System.Linq;
using garriTra.RegAsm;
using garriTra.RegAsm.Shared;
using garriTra.Toolbox.Models;
using garriTra.Toolbox.Properties;
using Microsoft.Win32;

namespace garriTra.Toolbox.ViewModels
{
    public class FixRegAsm : FixItemInfo
    {
        /// <summary>
        /// Read by both Check and ExecuteFixCommand; the admin subclass overwrites it in its
        /// constructor, which runs after this initializer.
        /// </summary>
        protected RegistryHive CurrentRegistryHive = RegistryHive.CurrentUser;

        public override FixType CheckFixType { get; } = FixType.RegAsm;

        private const string ClsidKey = @"Software\Classes\garriTra.Public\CLSID";
        private const string AddinKey = @"SOFTWARE\Microsoft\Office\PowerPoint\AddIns\garriTra.Public";

        internal override void Check()
        {
            // Opened read-only, so the check works even if the caller may not write to the hive.
            var regkeys = new[]
                            {
                                RegistryKey
                                    .OpenBaseKey(CurrentRegistryHive, RegistryView.Registry32)
                                    .OpenSubKey(ClsidKey, false),
                                RegistryKey
                                    .OpenBaseKey(CurrentRegistryHive, RegistryView.Registry64)
                                    .OpenSubKey(ClsidKey, false)
                            };

            // A missing key in either view makes the item Repairable without looking at the add-in
            // entry.
            var allClsidKeyExist = regkeys.All(key => key != null);
            if (allClsidKeyExist)
            {
                using (var addinKey = RegistryKey
                    .OpenBaseKey(CurrentRegistryHive, RegistryView.Default)
                    .OpenSubKey(AddinKey, false))
                {
                    var loadBehavior = addinKey?.GetValue("LoadBehavior") as int?;
                    // The null-conditional read gives null when addinKey is missing, so the &&
                    // stops before the unguarded addinKey calls. LoadBehavior must be the DWORD 3,
                    // and FriendlyName and Description must both exist.
                    if (loadBehavior == 3 &&
                        addinKey.GetValue("FriendlyName") != null &&
                        addinKey.GetValue("Description") != null)
                    {
                        Status = StatusType.Success;
                    }
                    else
                    {
                        Status = StatusType.Repairable;
                    }
                }
            }
            else
            {
                Status = StatusType.Repairable;
            }
            // The CLSID keys stay open through the add-in check and are released here; null
            // entries are skipped.
            foreach (var regKey in regkeys)
            {
                regKey?.Dispose();
            }
        }

        internal override void ExecuteFixCommand()
        {
            // Cleared so that the two log callbacks below build a fresh log, one line per message.
            Information = "";
            var currentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // All three paths are resolved against the AppDomain's base directory, the folder of
            // the running application.
            var regasmPath = System.IO.Path.Combine(currentDirectory, "garriTra.dll");
            var loaderx86path = System.IO.Path.Combine(currentDirectory, "garriTra.Loader.dll");
            var loaderx64path = System.IO.Path.Combine(currentDirectory, "garriTra.Loader.x64.dll");

            try
            {
                // The value returned by RegisterHelper.Register is passed to
                // ComAddinHelper.RegisterAddin together with the same hive, and both helpers
                // append their messages to Information.
                ComAddinHelper.RegisterAddin(
                    RegisterHelper.Register(
                        CurrentRegistryHive,
                        new RegisterInfo(regasmPath, loaderx86path, loaderx64path, true),
                        s => { Information += $"{s}\n"; }
                        ),
                    CurrentRegistryHive,
                    s => { Information += $"{s}\n"; }
                    );
                Status = StatusType.Success;
            }
            catch (Exception ex)
            {
                // Any exception from either step replaces the accumulated log with the exception
                // text.
                Information = ex.ToString();
                Status = StatusType.Failed;
            }
        }
    }

    public class FixRegAsmAdmin : FixRegAsm
    {
        public override FixType CheckFixType { get; } = FixType.RegAsmAdmin;

        /// <summary>
        /// Runs after the base field initializer, so both Check and the fix target the local
        /// machine hive; the note placed in Information lasts until ExecuteFixCommand clears it.
        /// </summary>
        public FixRegAsmAdmin()
        {
            CurrentRegistryHive = RegistryHive.LocalMachine;
            Information = Resources.Toolbox_OnlyDomainUserNeed;
        }
    }
}
