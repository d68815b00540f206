/*
 * Maps a ComPrivilege to a registry hive and opens one subkey in each registry view the system
 * has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garriTra.RegAsm;
using Microsoft.Win32;

namespace RegistryViewExtensions
{
    internal static class RegistryViewExtensions
    {
        public static RegistryHive ToRegistryHive(this ComPrivilege self)
        {
            // Every value other than CU maps to LocalMachine.
            return self == ComPrivilege.CU ? RegistryHive.CurrentUser : RegistryHive.LocalMachine;
        }

        public static IEnumerable<RegistryKey> OpenKeysAcrossViews(this RegistryHive self, string subKey)
        {
            var views = new List<RegistryView> { RegistryView.Registry32 };
            // The 64-bit view is added only on a 64-bit operating system.
            if (Environment.Is64BitOperatingSystem)
            {
                views.Add(RegistryView.Registry64);
            }

            // Keys open lazily, anew on each enumeration; views lacking the subkey are dropped,
            // leaving zero to two keys.
            return views.Select(view => RegistryKey.OpenBaseKey(self, view).OpenSubKey(subKey))
                .Where(key => key != null);
        }
    }
}
