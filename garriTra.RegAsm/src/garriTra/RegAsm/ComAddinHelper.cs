/*
 * Writes and removes a COM add-in's registry entries for PowerPoint and WPS under the given hive.
 * Each method gets a list of keys from RegisterHelper.GetPowerpointKeys for the PowerPoint Addins
 * path and again for the WPS AddinsWL path. It skips null entries, then writes or deletes the
 * entry named by the attribute's Id. It closes each key after use. PowerPoint gets a subkey with
 * load settings, while WPS gets only a named value. Progress messages and caught exceptions go to
 * the optional logger.
 */
using System;
using System.Collections.Generic;
using garriTra.Core;
using garriTra.RegAsm.Shared;
using Microsoft.Win32;
namespace garriTra.RegAsm;

public static class ComAddinHelper {
    /// <summary>
    /// 在注册表中，将该Com add in写入pp的addins
    /// </summary>
    /// <param name="attribute">com add-in attribute</param>
    public static void RegisterAddin(ComAttribute attribute, RegistryHive hive, Action<object> logger) {
        if (logger != null) {
            logger.Invoke($"register com add-in {attribute.Name} to {hive}...");
        }

        // Null entries in this list are logged and skipped, so one null key does not stop
        // registration to the remaining keys.
        List<RegistryKey> keys = RegisterHelper.GetPowerpointKeys(hive, "Software\\Microsoft\\Office\\PowerPoint\\Addins");

        foreach (RegistryKey key in keys) {
            if (key == null) {
                logger?.Invoke("fail to register to PowerPoint.");
                continue;
            }
            logger?.Invoke($"add registry {key.Name}, {key.View}...");
            string addinId = attribute.Id;
            using (RegistryKey subKey = RegisterHelper.OpenOrCreateSubKey(key, addinId)) {
                // Office reads a LoadBehavior of 3 as load at startup; it must be a DWORD.
                subKey.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                // A null Name or Description falls back to the fixed product texts.
                subKey.SetValue("FriendlyName", attribute.Name ?? "lorneRix Tools", RegistryValueKind.String);
                subKey.SetValue("Description", attribute.Description ?? "lorneRix，让PPT设计简单起来！",
                    RegistryValueKind.String);
            }
            // The subkey is disposed by the using block, but the parent key from the list is
            // closed here by the caller.
            key.Close();
        }

        List<RegistryKey> wpsKeys =
            RegisterHelper.GetPowerpointKeys(hive, "Software\\Kingsoft\\Office\\WPP\\AddinsWL");
        foreach (RegistryKey wpsKey in wpsKeys) {
            if (wpsKey == null) {
                logger?.Invoke("fail to register to WPS.");
                continue;
            }
            logger?.Invoke($"add registry {wpsKey.Name}, {wpsKey.View}...");
            string addinId = attribute.Id;
            // WPS needs no subkey: a value named by the add-in id, with empty string data, lists
            // the add-in in the AddinsWL key.
            wpsKey.SetValue(addinId, "");
            wpsKey.Close();
        }
        logger?.Invoke("register com add-in successfully.");
    }

    /// <summary>
    /// 在注册表中，删除com add in.
    /// </summary>
    public static void UnregisterAddin(ComAttribute attribute, RegistryHive hive, Action<object> logger) {
        if (logger != null)
            logger($"un-register com-addin {attribute.Name} from {hive}...");
        List<RegistryKey> keys = RegisterHelper.GetPowerpointKeys(hive, "Software\\Microsoft\\Office\\PowerPoint\\Addins");

        foreach (RegistryKey key in keys) {
            if (key == null)
                continue;
            logger?.Invoke($"delete registry {key.Name}, {key.View}...");
            try {
                string addinId = attribute.Id;
                // Passing false means a missing subkey is not an error, so un-registering twice is
                // harmless.
                key?.DeleteSubKeyTree(addinId, false);
            }
            catch (Exception ex) {
                logger?.Invoke(ex);
            }
            finally {
                key?.Close();
            }
        }

        List<RegistryKey> wpsKeys =
            RegisterHelper.GetPowerpointKeys(hive, "Software\\Kingsoft\\Office\\WPP\\AddinsWL");
        foreach (RegistryKey wpsKey in wpsKeys) {
            if (wpsKey == null)
                continue;
            logger?.Invoke($"delete registry {wpsKey.Name}, {wpsKey.View}...");
            try {
                string addinId = attribute.Id;
                // DeleteValue without a flag throws ArgumentException when the value is absent;
                // the catch logs it and the finally still closes the key.
                wpsKey.DeleteValue(addinId);
            }
            catch (Exception ex) {
                logger?.Invoke(ex);
            }
            finally {
                wpsKey?.Close();
            }
        }
        logger?.Invoke("un-register com add-in successfully.");
    }
}
