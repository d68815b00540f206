/*
 * Reads and writes single values under per-group subkeys of the product's settings key. Reads look
 * in HKEY_CURRENT_USER first and fall back to HKEY_LOCAL_MACHINE; writes go only to the current
 * user and create the keys as needed.
 */
using Microsoft.Win32;

namespace garriTra.Core
{
    public static class RegistrySettingsHelper
    {
        public static object GetValue(string group, string key)
        {
            var name = group;
            var item = key;
            object Method(RegistryKey isk)
            {
                var settings = isk.OpenSubKey(ProductPaths.SettingsRegistryPath);
                if (settings == null)
                {
                    return null;
                }
                var groupKey = settings.OpenSubKey(name);
                if (groupKey == null)
                {
                    return null;
                }
                return groupKey.GetValue(item, null);
            }
            // Any null from the user hive, whether the key or the value is missing, triggers the
            // machine lookup; null is returned if both miss.
            return Method(Registry.CurrentUser) ?? Method(Registry.LocalMachine);
        }
        public static void SetValue(string group, string key, object value)
        {
            var settings = Registry.CurrentUser.CreateSubKey(ProductPaths.SettingsRegistryPath);
            var target = settings?.CreateSubKey(group);
            try
            {
                target?.SetValue(key, value);
            }
            finally
            {
                target?.Close();
            }
        }
    }
}
