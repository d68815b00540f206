/*
 * Writes and removes COM class registrations for the ComVisible types of an assembly file under
 * Software\Classes of a chosen hive. It uses the 32-bit view and, on a 64-bit system, also the
 * 64-bit view. Register and Unregister load the assembly, read each type's ProgId and GUID, and
 * pass a ComDetail to the private per-key overloads, which close the Classes key they are given.
 * Both return the attribute data of the first type implementing an interface named
 * IDTExtensibility2. OpenOrCreateSubKey opens every key written to, and GetPowerpointKeys reuses
 * the view logic for callers' own keys.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Win32;

namespace garriTra.RegAsm.Shared
{

    public static class RegisterHelper
    {
        #region Const Path & Flag

        // create registry known path(HKLM|HKCU/Software/Classes)
        private const string ClassesPath = "Software\\Classes\\";
        private const string ClsidPath = "CLSID";
        private const string InprocServer32Path = "InprocServer32";

        #endregion

        /// <summary>
        /// Any exception stops the loop and goes to handleLog, but types handled before it stay
        /// registered, and the closing message is logged in either case. The result is the
        /// ComAttribute of the first add-in type in dictionary order, or the default when there is
        /// none.
        /// </summary>
        public static ComAttribute Register(RegistryHive root, RegisterInfo info, Action<object> handleLog)
        {
            handleLog?.Invoke($"register dll {info.AssemblyFilePath} to {root}...");
            var dic = new Dictionary<Type, ComAttribute>();
            try
            {
                foreach (var type in GetComVisibleTypes(info.AssemblyFilePath))
                {
                    var att = GetComAttributes(type);
                    dic.Add(type, att);

                    var prodId = att.ProgId;
                    var guid = GetGuid(type);
                    var version = type.Assembly.GetName().Version.ToString();
                    var name = type.FullName;

                    // Fresh keys are opened for each type because each per-key Register call
                    // closes the Classes key it receives.
                    var keys = GetRegistryKeys(root);
                    foreach (var key in keys)
                    {
                        Register(key, new ComDetail(type, prodId, guid, name, version), info, handleLog);
                    }
                }
            }
            catch (Exception exception)
            {
                handleLog?.Invoke(exception);
            }
            handleLog?.Invoke("register dll successfully.");
            return dic.FirstOrDefault(pair => IsAddinType(pair.Key)).Value;
        }


        /// <summary>
        /// Removes the keys Register writes, using a short ComDetail with only ProgId and CLSID;
        /// exceptions are logged as in Register.
        /// </summary>
        public static ComAttribute Unregister(RegistryHive root, string assemblyFilePath, Action<object> handleLog)
        {
            handleLog?.Invoke($"unregister dll {assemblyFilePath} from {root}...");
            var dic = new Dictionary<Type, ComAttribute>();
            try
            {
                foreach (var type in GetComVisibleTypes(assemblyFilePath))
                {
                    var att = GetComAttributes(type);
                    dic.Add(type, att);

                    var prodId = att.ProgId;
                    var guid = GetGuid(type);

                    var keys = GetRegistryKeys(root);
                    foreach (var key in keys)
                    {
                        Unregister(key, new ComDetail(prodId, guid), handleLog);
                    }
                }
            }
            catch (Exception exception)
            {
                handleLog?.Invoke(exception);
            }
            handleLog?.Invoke("unregister dll successfully.");
            return dic.FirstOrDefault(pair => IsAddinType(pair.Key)).Value;
        }

        /// <summary>
        /// Keeps only types carrying their own ComVisible(true) attribute, so a type without the
        /// attribute is skipped. The assembly is loaded when the sequence is enumerated.
        /// </summary>
        private static IEnumerable<Type> GetComVisibleTypes(string assemblyFilePath) => GetExportedTypes(Assembly.LoadFrom(assemblyFilePath))
                                                                                                .Where(item =>
                                                                                                {
                                                                                                    var attributes = item.GetCustomAttributes(typeof(ComVisibleAttribute), false) as ComVisibleAttribute[];
                                                                                                    return attributes != null && attributes.Length > 0 && attributes[0].Value;
                                                                                                });

        /// <summary>
        /// Types whose base types or attributes come from an assembly that cannot load here (WPF
        /// under Mono) are skipped; the others are returned.
        /// </summary>
        private static Type[] GetExportedTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetExportedTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                // Types that failed to load are null entries in exception.Types, and reading
                // attributes of the rest can still throw when a referenced assembly file is
                // missing.
                return exception.Types.Where(type =>
                {
                    try
                    {
                        return type != null && type.IsVisible && type.GetCustomAttributes(false) != null;
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                        return false;
                    }
                }).ToArray();
            }
        }

        private static ComAttribute GetComAttributes(Type type)
        {
            // Without a ProgId attribute, the ProgId is the one regasm gives: the full type name.
            var prodId = type.GetCustomAttribute<ProgIdAttribute>()?.Value ?? Marshal.GenerateProgIdForType(type);
            // DisplayName and Description stay null when their attributes are absent.
            var displayName = type.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName;
            var description = type.GetCustomAttribute<DescriptionAttribute>()?.Description;
            return new ComAttribute(prodId, displayName, description);
        }

        /// <summary>
        /// Reads only attributes declared on the type itself, not inherited ones, and returns the
        /// first match or default.
        /// </summary>
        private static T GetCustomAttribute<T>(this Type type) => (T)type.GetCustomAttributes(typeof(T), false).FirstOrDefault();

        /// <summary>
        /// A GUID 12345678-abcd-... gives {12345678-ABCD-...}, the braced upper-case form used as
        /// both the CLSID key name and value.
        /// </summary>
        private static string GetGuid(Type type) => $"{{{type.GUID.ToString().ToUpper()}}}";

        private static IEnumerable<RegistryKey> GetRegistryKeys(RegistryHive root)
        {
            // add hklm|hkcu/software/classes path
            var views = new List<RegistryView>
            {
                RegistryView.Registry32
            };
            if (Environment.Is64BitOperatingSystem)
                views.Add(RegistryView.Registry64);

            // The sequence is lazy, so each enumeration opens or creates the keys again; on a
            // 32-bit system only the 32-bit view is used.
            return views.Select(view => RegistryKey.OpenBaseKey(root, view).OpenOrCreateSubKey(ClassesPath));
        }

        /// <summary>
        /// Opens subKey for writing, creating it when missing, in the same views as the Classes
        /// keys; a view whose key cannot be opened or created (no right to the hive) gives a null
        /// entry. The caller closes each key.
        /// </summary>
        public static List<RegistryKey> GetPowerpointKeys(RegistryHive root, string subKey)
        {
            var views = new List<RegistryView>
            {
                RegistryView.Registry32
            };
            // A registry without views (Mono's file store, whose keys report the view Default) has
            // one tree, which is opened once.
            if (Environment.Is64BitOperatingSystem && RegistryKey.OpenBaseKey(root, RegistryView.Registry32).View == RegistryView.Registry32)
                views.Add(RegistryView.Registry64);

            // ToList opens every key at once. Only access-denied and security errors become null
            // entries; any other exception reaches the caller.
            return views.Select(view =>
            {
                try
                {
                    return RegistryKey.OpenBaseKey(root, view).OpenOrCreateSubKey(subKey);
                }
                catch (Exception exception) when (exception is UnauthorizedAccessException || exception is System.Security.SecurityException)
                {
                    return null;
                }
            }).ToList();
        }

        /// <summary>
        /// Writes the ProgId key pointing to the CLSID, then CLSID\guid with its ProgId,
        /// InprocServer32 and version subkeys, and finally the category key. A null key throws
        /// before anything is written.
        /// </summary>
        private static void Register(RegistryKey registryKey, ComDetail detail, RegisterInfo info, Action<object> handleLog)
        {
            if (registryKey == null)
                throw new NullReferenceException("registry key is null");

            // The ProgId key maps the name back to the CLSID.
            using (var subKey = registryKey.OpenOrCreateSubKey(detail.ProdId))
            {
                subKey.SetValue(null, detail.Name);
                using (var clsidKey = subKey.OpenOrCreateSubKey(ClsidPath))
                {
                    clsidKey.SetValue(null, detail.Guid);
                }
            }
            using (var subKey = registryKey.OpenOrCreateSubKey(ClsidPath))
            using (var guidKey = subKey.OpenOrCreateSubKey(detail.Guid))
            {
                guidKey.SetValue(null, detail.Name);
                using (var prodIdKey = guidKey.OpenOrCreateSubKey("ProgId"))
                {
                    prodIdKey.SetValue(null, detail.ProdId);
                }
                using (var inprocServerKey = guidKey.OpenOrCreateSubKey(InprocServer32Path))
                {
                    // Existing subkeys, such as version keys from earlier registrations, are
                    // removed so only the current version remains.
                    var names = inprocServerKey.GetSubKeyNames();
                    foreach (var name in names)
                    {
                        inprocServerKey.DeleteSubKeyTree(name, false);
                    }

                    // The top InprocServer32 key gets the server path and threading model, while
                    // the version subkey gets only the class and assembly values.
                    SetInprocServer(inprocServerKey, detail.Type, false, info);
                    using (var versionKey = inprocServerKey.OpenOrCreateSubKey(detail.Version))
                    {
                        SetInprocServer(versionKey, detail.Type, true, info);
                    }
                }
                guidKey.CreateSubKey(@"Implemented Categories\{62C8FE65-4EBB-45E7-B440-6E39B2CDBF29}");
            }
            // Closing here disposes the Classes key handed over by the caller's enumeration.
            registryKey.Close();
        }

        /// <summary>
        /// Missing ProgId or CLSID keys are ignored rather than thrown, so repeating the removal
        /// raises no error.
        /// </summary>
        private static void Unregister(RegistryKey registryKey, ComDetail detail, Action<object> handleLog)
        {
            if (registryKey == null)
                throw new NullReferenceException("registry key is null");

            registryKey.DeleteSubKeyTree(detail.ProdId, false);

            // OpenSubKey returns null when CLSID is absent, hence the null-conditional delete.
            using (var subKey = registryKey.OpenSubKey(ClsidPath, true))
            {
                subKey?.DeleteSubKeyTree(detail.Guid, false);
            }

            registryKey.Close();
        }

        /// <summary>
        /// Matches the interface by its simple name, not by namespace or assembly.
        /// </summary>
        private static bool IsAddinType(Type type) => type.GetInterfaces().Any(interfaceType => interfaceType.Name == "IDTExtensibility2");

        /// <summary>
        /// When isVersion is true, the default value and ThreadingModel are skipped.
        /// </summary>
        private static void SetInprocServer(RegistryKey key, Type type, bool isVersion, RegisterInfo info)
        {
            if (!isVersion)
            {
                string path;
                if (info.IsShim && IsAddinType(type))
                {
                    // For a shimmed add-in the loader follows the key's view: Registry64 gives the
                    // x64 loader, and any other view, including Default, gives the x86 one.
                    path = key.View == RegistryView.Registry64 ? info.LoaderX64FilePath : info.LoaderX86FilePath;
                }
                else
                {
                    path = "mscoree.dll"; // 如果 COM 服务器实现类型 / 接口信息或跨 app domain / 进程 / 语言边界的目标，
                                          // 则使用系统填充的 mscoree.dll
                }

                key.SetValue(null, path);
                key.SetValue("ThreadingModel", "Apartment");
            }

            key.SetValue("Class", type.FullName);
            key.SetValue("Assembly", type.Assembly.FullName);
            key.SetValue("RuntimeVersion", type.Assembly.ImageRuntimeVersion);
            // nameof yields the value name CodeBase.
            key.SetValue(nameof(type.Assembly.CodeBase), type.Assembly.CodeBase);
        }

        /// <summary>
        /// Returns null for a null parent. Otherwise it opens the subkey with full control or
        /// creates it, and throws if neither gives a key.
        /// </summary>
        public static RegistryKey OpenOrCreateSubKey(this RegistryKey rootKey, string subKey)
        {
            if (rootKey == null)
                return null;

            var key = rootKey.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree, System.Security.AccessControl.RegistryRights.FullControl)
                      ?? rootKey.CreateSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            return key ?? throw new NullReferenceException($"{rootKey.Name}\\{subKey} key is null");
        }
    }
}
