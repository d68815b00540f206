/*
 * Writes and removes registry entries for two fixed targets under every key that
 * RegistryOpener.Invoke yields for a given hive. Install and Uninstall share one loop shape: skip
 * null keys, pass each target from GetTargets to RegisterTarget or UnregisterTarget, then hand the
 * key to Disposer.Invoke. RegisterTarget builds a tree of subkeys and fills it, calling
 * WriteAddInValues once for an entry key and once for a nested key below it. UnregisterTarget
 * deletes the subkeys again. Key names and values come from StringLookup.TF3fNWeWso and from
 * TargetValues.Invoke applied to RegistrationTarget instances, and an optional callback receives
 * log objects.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace RegistryRegistration
{
    /// <summary>
    /// Stateless entry point; every call rebuilds its targets, so nothing carries over between
    /// Install and Uninstall.
    /// </summary>
    internal static class RegAsmRegistrar
    {
        /// <summary>
        /// Registers both targets under each key found for root; options reaches WriteAddInValues,
        /// and handleLog may be null to turn logging off.
        /// </summary>
        public static void Install(
            RegistryHive root,
            garriTra.RegAsm.InstallOptions options,
            Action<object> handleLog)
        {
            // The enumeration may contain null entries, which are skipped rather than treated as
            // errors.
            foreach (RegistryKey key in RegistryOpener.Invoke(root, StringLookup.TF3fNWeWso(444796849 << 5 ^ 1348597250, StringLookup.iBifuA28n2), RegistryOpener.Instance))
            {
                if (key != null)
                {
                    // Targets are processed in list order, so the first target from GetTargets is
                    // written before the second under the same key.
                    foreach (RegistrationTarget version in GetTargets())
                    {
                        RegisterTarget(key, version, options, handleLog);
                    }
                    // The key is handed to Disposer.Invoke only after both targets have been
                    // processed under it.
                    Disposer.Invoke(key, Disposer.Primary);
                }
            }
        }

        /// <summary>
        /// Mirror of Install over the same sequence of keys and targets, but deleting subkeys
        /// instead of writing them.
        /// </summary>
        public static void Uninstall(
            RegistryHive root,
            garriTra.RegAsm.UninstallOptions options,
            Action<object> handleLog)
        {
            foreach (RegistryKey key in RegistryOpener.Invoke(root, StringLookup.TF3fNWeWso(2020187384 ^ 2020187354, StringLookup.iBifuA28n2), RegistryOpener.Instance))
            {
                if (key != null)
                {
                    foreach (RegistrationTarget version in GetTargets())
                    {
                        UnregisterTarget(key, version, handleLog);
                    }
                    Disposer.Invoke(key, Disposer.Primary);
                }
            }
        }

        /// <summary>
        /// Builds the subkey tree for one target under key; each opened key is wrapped in using, so
        /// it is disposed when its block ends, innermost first.
        /// </summary>
        private static void RegisterTarget(
            RegistryKey key,
            RegistrationTarget version,
            garriTra.RegAsm.InstallOptions options,
            Action<object> handleLog)
        {
            // Install already filters nulls, so this guard only matters for other callers.
            if (key == null)
            {
                throw new NullReferenceException(StringLookup.TF3fNWeWso(898088894 ^ 898088950, StringLookup.iBifuA28n2));
            }

            // The first subtree is named by the target's Primary value and gets its null-named
            // value from the Secondary value, while its child gets the Tertiary value.
            using (RegistryKey officeKey = RegistryKeyOpener.Invoke(key, TargetValues.Invoke(version, TargetValues.Primary), RegistryKeyOpener.Instance))
            {
                RegistryValueWriter.Invoke(officeKey, null, TargetValues.Invoke(version, TargetValues.Secondary), RegistryValueWriter.Instance);
                using (RegistryKey officeResiliencyKey = RegistryKeyOpener.Invoke(officeKey, StringLookup.TF3fNWeWso(unchecked(-1193047066 + 353740407) ^ -839306711, StringLookup.iBifuA28n2), RegistryKeyOpener.Instance))
                {
                    RegistryValueWriter.Invoke(officeResiliencyKey, null, TargetValues.Invoke(version, TargetValues.Tertiary), RegistryValueWriter.Instance);
                }
            }

            // The Tertiary value reappears here as the name of the key that the rest of the method
            // fills, so the two subtrees share that string.
            using (RegistryKey comRegKey = RegistryKeyOpener.Invoke(key, StringLookup.TF3fNWeWso(-471840631 ^ -471840515, StringLookup.iBifuA28n2), RegistryKeyOpener.Instance))
            using (RegistryKey milKey = RegistryKeyOpener.Invoke(comRegKey, TargetValues.Invoke(version, TargetValues.Tertiary), RegistryKeyOpener.Instance))
            {
                // The log object is built from the key's name and its view, so a caller can see
                // which registry view received the writes.
                if (handleLog != null)
                    handleLog(LogFormatter.Invoke(
                        StringLookup.TF3fNWeWso(2064388729 ^ -138844063 ^ -1934263654, StringLookup.iBifuA28n2),
                        TargetValues.Invoke(milKey, TargetValues.KeyName),
                        KeyView.Invoke(milKey, KeyView.Primary),
                        LogFormatter.Instance));

                RegistryValueWriter.Invoke(
                    milKey,
                    null,
                    StringLookup.TF3fNWeWso(unchecked(-902089816 + 969532640) ^ 67442744, StringLookup.iBifuA28n2),
                    RegistryValueWriter.Instance);
                // This child gets the target's Primary value as its null-named value, the same
                // string that names the first subtree.
                using (RegistryKey cultureCodeKey = RegistryKeyOpener.Invoke(
                    milKey,
                    StringLookup.TF3fNWeWso(378359883 ^ 378360139, StringLookup.iBifuA28n2),
                    RegistryKeyOpener.Instance))
                {
                    RegistryValueWriter.Invoke(cultureCodeKey, null, TargetValues.Invoke(version, TargetValues.Primary), RegistryValueWriter.Instance);
                }
                // Entry key that receives the main values, both directly and in a nested key.
                using (RegistryKey addInEntryKey = RegistryKeyOpener.Invoke(
                    milKey,
                    StringLookup.TF3fNWeWso(-674633531 ^ -674633259, StringLookup.iBifuA28n2),
                    RegistryKeyOpener.Instance))
                {
                    // Existing subkeys are removed first, so subkeys left by an earlier run do not
                    // survive beside the freshly written ones; values on this key are not cleared,
                    // only overwritten.
                    foreach (string toRemove in SubKeyNames.Invoke(addInEntryKey, SubKeyNames.Primary))
                    {
                        KeyRemover.Invoke(addInEntryKey, toRemove, false, KeyRemover.Primary);
                    }
                    // isWoW6432 false here writes six values on the entry key itself.
                    WriteAddInValues(addInEntryKey, version, false, options);
                    // The nested key is named by the target's Default value and gets only the four
                    // shared values, because isWoW6432 is true.
                    using (RegistryKey wow6432Key = RegistryKeyOpener.Invoke(addInEntryKey, TargetValues.Invoke(version, TargetValues.Default), RegistryKeyOpener.Instance))
                    {
                        WriteAddInValues(wow6432Key, version, true, options);
                    }
                }
                RegistryKeyOpener.Invoke(
                    milKey,
                    StringLookup.TF3fNWeWso(-722893281 ^ -722893009, StringLookup.iBifuA28n2),
                    RegistryKeyOpener.Instance);
            }
        }

        /// <summary>
        /// Writes values for one target onto key; with isWoW6432 true only the last four writes
        /// run, so the call yields four values instead of six.
        /// </summary>
        private static void WriteAddInValues(
            RegistryKey key,
            RegistrationTarget version,
            bool isWoW6432,
            garriTra.RegAsm.InstallOptions options)
        {
            // The null-named value is a path only when the options check is false and the target
            // check is true; the path joins SystemFolders.Primary with one of two names picked by
            // whether the key's view is Registry64, and otherwise a fixed string is written.
            if (!isWoW6432)
            {
                RegistryValueWriter.Invoke(
                    key,
                    null,
                    !EnumeratorHelper.Invoke(options, EnumeratorHelper.Secondary) && EnumeratorHelper.Invoke(version, EnumeratorHelper.Tertiary)
                        ? PathCombiner.Invoke(
                            SystemFolders.Invoke(SystemFolders.Primary),
                            KeyView.Invoke(key, KeyView.Primary) == RegistryView.Registry64 ? StringLookup.TF3fNWeWso(-1994374611 ^ -1994374175, StringLookup.iBifuA28n2) : StringLookup.TF3fNWeWso(470936780 ^ 470936930, StringLookup.iBifuA28n2),
                            PathCombiner.Primary)
                        : StringLookup.TF3fNWeWso(-722893281 ^ -722892815, StringLookup.iBifuA28n2),
                    RegistryValueWriter.Instance);
                // A second fixed name and value pair is written only on the outer entry key.
                RegistryValueWriter.Invoke(
                    key,
                    StringLookup.TF3fNWeWso(1242599914 >> 3 ^ 155324469, StringLookup.iBifuA28n2),
                    StringLookup.TF3fNWeWso(435536560 << 5 ^ 1052267560, StringLookup.iBifuA28n2),
                    RegistryValueWriter.Instance);
            }
            // These four named values come from the target's Secondary, Current, Previous and
            // Pending values and are written for both the outer and the nested key.
            RegistryValueWriter.Invoke(
                key,
                StringLookup.TF3fNWeWso(-178071908 << 2 ^ -712288178, StringLookup.iBifuA28n2),
                TargetValues.Invoke(version, TargetValues.Secondary),
                RegistryValueWriter.Instance);
            RegistryValueWriter.Invoke(
                key,
                StringLookup.TF3fNWeWso(unchecked(-(-2127316772)) ^ 2127316328, StringLookup.iBifuA28n2),
                TargetValues.Invoke(version, TargetValues.Current),
                RegistryValueWriter.Instance);
            RegistryValueWriter.Invoke(
                key,
                StringLookup.TF3fNWeWso(325850089 ^ 325849481, StringLookup.iBifuA28n2),
                TargetValues.Invoke(version, TargetValues.Previous),
                RegistryValueWriter.Instance);
            RegistryValueWriter.Invoke(
                key,
                StringLookup.TF3fNWeWso(-1148069406 >> 3 ^ -143509060, StringLookup.iBifuA28n2),
                TargetValues.Invoke(version, TargetValues.Pending),
                RegistryValueWriter.Instance);
        }

        /// <summary>
        /// Undoes RegisterTarget in two steps: remove the subtree named by Primary, then remove the
        /// Tertiary subkey below the key returned by KeyCreator.Invoke.
        /// </summary>
        private static void UnregisterTarget(
            RegistryKey key,
            RegistrationTarget version,
            Action<object> handleLog)
        {
            KeyRemover.Invoke(
                key,
                TargetValues.Invoke(version, TargetValues.Primary),
                false,
                KeyRemover.Primary);
            // KeyCreator.Invoke can return null, and every later use is guarded for that case.
            using (RegistryKey wow6432Key = KeyCreator.Invoke(key, StringLookup.TF3fNWeWso(~1969889846 ^ -1969889859, StringLookup.iBifuA28n2), true, KeyCreator.Primary))
            {
                // When no key came back, the log object is still built, with a null name and a
                // null view.
                if (handleLog != null)
                    handleLog(LogFormatter.Invoke(
                        StringLookup.TF3fNWeWso(unchecked(-1193047066 + 353740407) ^ -839307063, StringLookup.iBifuA28n2),
                        wow6432Key != null ? TargetValues.Invoke(wow6432Key, TargetValues.Active) : null,
                        wow6432Key != null ? new RegistryView?(KeyView.Invoke(wow6432Key, KeyView.Secondary)) : default(RegistryView?),
                        LogFormatter.Instance));
                // Without a key there is nothing to delete, so the second removal is skipped.
                if (wow6432Key != null)
                    KeyRemover.Invoke(
                        wow6432Key,
                        TargetValues.Invoke(version, TargetValues.Tertiary),
                        false,
                        KeyRemover.Secondary);
            }
        }

        /// <summary>
        /// Returns a new list with two targets on each call, first the one with isPrimary true,
        /// then the one with false.
        /// </summary>
        private static List<RegistrationTarget> GetTargets()
        {
            // Constructor arguments in order: primary flag, root key path, classes subkey, product
            // name, product version, assembly full name, runtime version; both targets share the
            // version and assembly name from garriTra.Core.
            RegistrationTarget version142 = new RegistrationTarget(
                true,
                StringLookup.TF3fNWeWso(~84561122 ^ -84561451, StringLookup.iBifuA28n2),
                StringLookup.TF3fNWeWso(-471840631 ^ -471840135, StringLookup.iBifuA28n2),
                StringLookup.TF3fNWeWso(12437190 ^ 12436986, StringLookup.iBifuA28n2),
                garriTra.Core.ProductInfos.VersionString,
                garriTra.Core.CommonRegistry.AssemblyFullName,
                StringLookup.TF3fNWeWso(708241639 ^ 708242317, StringLookup.iBifuA28n2));
            RegistrationTarget version150 = new RegistrationTarget(
                false,
                StringLookup.TF3fNWeWso(-1473758371 >> 5 ^ -46054824, StringLookup.iBifuA28n2),
                StringLookup.TF3fNWeWso(1335055181 ^ 1335054479, StringLookup.iBifuA28n2),
                StringLookup.TF3fNWeWso(-42817424 << 1 ^ -85633810, StringLookup.iBifuA28n2),
                garriTra.Core.ProductInfos.VersionString,
                garriTra.Core.CommonRegistry.AssemblyFullName,
                StringLookup.TF3fNWeWso(-1256375497 ^ -1256376227, StringLookup.iBifuA28n2));
            // List order sets the order of registration and removal in Install and Uninstall.
            return new List<RegistrationTarget>
      {
        version142,
        version150
      };
        }

        /// <summary>
        /// Runs once, before the first use of any static member of the class.
        /// </summary>
        static RegAsmRegistrar()
        {
            TypeInitializer.Invoke(TypeInitializer.Primary);
        }

        /// <summary>
        /// Immutable bundle of strings describing one target; every field is set in the constructor
        /// and only read afterwards.
        /// </summary>
        private class RegistrationTarget
        {
            private readonly bool isPrimary;
            private readonly string rootKeyPath;
            private readonly string classesSubKey;
            private readonly string productName;
            private readonly string productVersion;
            private readonly string assemblyFullName;
            private readonly string runtimeVersion;
            private readonly string assemblyCodeBase;

            /// <summary>
            /// Two of the seven arguments are not stored as given: classesSubKey is passed through
            /// TextReplacer, and the code base is derived without any argument.
            /// </summary>
            public RegistrationTarget(
                bool isPrimary,
                string rootKeyPath,
                string classesSubKey,
                string productName,
                string productVersion,
                string assemblyFullName,
                string runtimeVersion)
            {
                // Both calls run before any field is assigned.
                TypeInitializer.Invoke(TypeInitializer.Secondary);
                TypeInitializer.Invoke(TypeInitializer.Tertiary);
                this.isPrimary = isPrimary;
                this.rootKeyPath = rootKeyPath;
                // The stored value is the result of TextReplacer.Invoke with the caller's
                // classesSubKey as the second of three strings, not the raw argument.
                this.classesSubKey = TextReplacer.Invoke(StringLookup.TF3fNWeWso(1911510841 >> 6 ^ 29865940, StringLookup.iBifuA28n2), classesSubKey, StringLookup.TF3fNWeWso(335759436 ^ 335758018, StringLookup.iBifuA28n2), TextReplacer.Primary);
                this.productVersion = productVersion;
                this.productName = productName;
                this.assemblyFullName = assemblyFullName;
                this.runtimeVersion = runtimeVersion;
                // Built only from SystemFolders.Primary and a fixed name, so every instance holds
                // the same code base.
                this.assemblyCodeBase = PathCombiner.Invoke(SystemFolders.Invoke(SystemFolders.Primary), StringLookup.TF3fNWeWso(~84561122 ^ -84559479, StringLookup.iBifuA28n2), PathCombiner.Primary);
            }

            public bool IsPrimary()
            {
                return this.isPrimary;
            }

            public string RootKeyPath()
            {
                return this.rootKeyPath;
            }

            public string ClassesSubKey()
            {
                return this.classesSubKey;
            }

            public string ProductName()
            {
                return this.productName;
            }

            public string ProductVersion()
            {
                return this.productVersion;
            }

            public string AssemblyFullName()
            {
                return this.assemblyFullName;
            }

            /// <summary>
            /// Unlike the other accessors, this is exposed as a read-only property.
            /// </summary>
            public string RuntimeVersion
            {
                get
                {
                    return this.runtimeVersion;
                }
            }

            public string AssemblyCodeBase()
            {
                return this.assemblyCodeBase;
            }

            /// <summary>
            /// Runs once before the first instance is built, so it precedes the two calls at the
            /// start of the constructor.
            /// </summary>
            static RegistrationTarget()
            {
                TypeInitializer.Invoke(TypeInitializer.Primary);
            }
        }
    }
}
