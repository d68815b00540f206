using Microsoft.Extensions.Logging;
using MvvmCross;
using Newtonsoft.Json;
using garriTra.Models.Helpers;
using Microsoft.Win32;
using System;
using System.Configuration;

namespace garriTra.Helpers.SettingsHelper
{
    /// <summary>
    /// Module keys are appended directly to the registry key name, so Root selects the bare prefix
    /// key.
    /// </summary>
    public static class SettingsModuleKeys
    {
        /// <summary>
        /// 根节点
        /// </summary>
        public const string Root = "";
        /// <summary>
        /// 核心模块节点
        /// </summary>
        public const string Core = "Core";
        /// <summary>
        /// 客户端模块节点
        /// </summary>
        public const string Client = "Client";
    }

    /// <summary>
    /// 系统设置
    /// </summary>
    public static class SettingsHelper
    {

        #region Get Value

        /// <summary>
        /// 读取指定模块中的设置项
        /// </summary>
        /// <param name="module">模块路径</param>
        /// <param name="key">设置键</param>
        /// <returns></returns>
        public static object GetValue(string module, string key)
        {
            // The prefix is joined without a separator, e.g. module "Core" opens subkey
            // "garriTraCore".
            module = $"garriTra{module}";
            // A per-user value overrides the machine-wide one; the machine key is read only when
            // the user value is null.
            return ReadSetting(Registry.CurrentUser) ?? ReadSetting(Registry.LocalMachine);

            object ReadSetting(RegistryKey root)
            {
                // The opened keys are not disposed here.
                var app = root.OpenSubKey(@"Software\lorneRix");
                var mod = app?.OpenSubKey(module);
                return mod?.GetValue(key, null);
            }
        }

        /// <summary>
        /// 读取指定模块中的设置项
        /// </summary>
        /// <typeparam name="T">返回值类型</typeparam>
        /// <param name="module">模块路径</param>
        /// <param name="key">设置键</param>
        /// <returns></returns>
        public static T GetValue<T>(string module, string key)
        {
            // A direct cast: a stored value of another type throws InvalidCastException, and a
            // missing value throws for non-nullable value types.
            return (T)GetValue(module, key);
        }

        /// <summary>
        /// 以对象为值读取指定模块中的设置项
        /// </summary>
        /// <typeparam name="T">设置值的类型</typeparam>
        /// <param name="module">模块路径</param>
        /// <param name="key">设置键</param>
        public static T GetJsonValue<T>(string module, string key)
        {
            var val = GetValue<string>(module, key);
            // A missing value gives default(T) rather than an exception.
            return val == null ? default : JsonHelper.Deserialize<T>(val);
        }

        #endregion

        #region Set Value

        /// <summary>
        /// 设置指定模块中的设置项的值
        /// </summary>
        /// <param name="module">模块路径</param>
        /// <param name="key">设置键</param>
        /// <param name="value">设置值</param>
        public static void SetValue(string module, string key, object value)
        {
            module = $"garriTra{module}";
            // Writes only go to the current user hive, so they shadow any machine-wide value on
            // the next read.
            var app = Registry.CurrentUser.CreateSubKey(@"Software\lorneRix");
            using (var mod = app?.CreateSubKey(module)) mod?.SetValue(key, value);
        }

        /// <summary>
        /// 以对象为值设置指定模块中的设置项
        /// </summary>
        /// <param name="module">模块路径</param>
        /// <param name="key">设置键</param>
        /// <param name="value">设置值</param>
        public static void SetJsonValue(string module, string key, object value)
        {
            SetValue(module, key, JsonHelper.Serialize(value));
        }

        #endregion

        #region

        /// <summary>
        /// Type names are written into the JSON so abstract or base-typed values can be rebuilt as
        /// their concrete types.
        /// </summary>
        private static readonly JsonSerializerSettings TypedJsonSettings = new()
        {
            TypeNameHandling = TypeNameHandling.Objects
         };

        /// <summary>
        /// 获取应用配置项的 Json 值。
        /// </summary>
        /// <param name="settings">应用配置设置集合。</param>
        /// <param name="key">配置项名称。</param>
        /// <param name="isAbstract">当类型为抽象类时将此项设置为 <see langword="true"/>。</param>
        /// <returns>应用配置项的值。</returns>
        public static T GetJsonSetting<T>(this ApplicationSettingsBase settings, string key, bool isAbstract = false, T defaultValue = default)
        {
            try
            {
                // An empty string, a non-string value or JSON that deserializes to null all fall
                // through to the default.
                if (settings[key] is string set && set != string.Empty &&
                    JsonConvert.DeserializeObject<T>(set, isAbstract ? TypedJsonSettings : null) is { } value) return value;
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to read json setting: " + settings.GetType().Name + ", key: " + key);
                try
                {
                    // A setting that fails to parse is cleared so the same error does not repeat
                    // on every read; a failure to clear is ignored.
                    settings[key] = string.Empty;
                }
                catch (Exception)
                {
                }
            }

            // With no default given, a new T is created, so T needs a public parameterless
            // constructor; a string or an abstract T, which has none, gives null.
            return defaultValue == null && typeof(T) != typeof(string) && !typeof(T).IsAbstract ? Activator.CreateInstance<T>() : defaultValue;
        }

        /// <summary>
        /// 设置应用配置项的 Json 值。
        /// </summary>
        /// <param name="settings">应用配置设置集合。</param>
        /// <param name="key">配置项名称。</param>
        /// <param name="value">配置项的值。</param>
        /// <param name="isAbstract">当类型为抽象类时将此项设置为 <see langword="true"/>。</param>
        public static void SetJsonSetting<T>(this ApplicationSettingsBase settings, string key, T value, bool isAbstract = false)
        {
            try
            {
                // Reads of a value stored with isAbstract true must also pass isAbstract true to
                // restore the concrete type.
                settings[key] = isAbstract ? JsonConvert.SerializeObject(value, TypedJsonSettings) : JsonHelper.Serialize(value);
                // Saved at once, so each call persists the whole settings object.
                settings.Save();
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed, so callers cannot tell whether the value was
                // stored.
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to save json setting: " + key + ", settings: " + settings.GetType().Name);
            }
        }

        /// <summary>
        /// 读取应用配置项的值；读取或转换失败时返回默认值。
        /// </summary>
        /// <param name="settings">应用配置设置集合。</param>
        /// <param name="key">配置项名称。</param>
        /// <param name="defaultValue">读取失败时返回的值。</param>
        /// <returns>应用配置项的值。</returns>
        public static T LoadValueSetting<T>(this ApplicationSettingsBase settings, string key, T defaultValue = default)
        {
            try
            {
                // A stored type that does not match makes the cast throw, which gives
                // defaultValue; a missing value is not cleared here.
                return (T)settings[key];
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to read value setting: " + settings.GetType().Name + ", key: " + key);
                return defaultValue;
            }
        }

        /// <summary>
        /// 设置应用配置项的值并立即保存。
        /// </summary>
        /// <param name="settings">应用配置设置集合。</param>
        /// <param name="key">配置项名称。</param>
        /// <param name="value">配置项的值。</param>
        public static void SaveValueSetting<T>(this ApplicationSettingsBase settings, string key, T value)
        {
            try
            {
                settings[key] = value;
                settings.Save();
            }
            catch (Exception e)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(e, "Failed to save value setting: " + key + ", settings: " + settings.GetType().Name);
            }
        }

        #endregion

        /// <summary>
        /// Only per-user registry settings are removed; values under the machine hive and
        /// application settings stay.
        /// </summary>
        public static void ResetAllSettings()
        {
            using var key = Registry.CurrentUser.OpenSubKey("Software\\lorneRix", true);
            if (key == null)
                return;
            foreach (var subkey in key.GetSubKeyNames())
            {
                // Every subkey under the application key is deleted, including keys not made by
                // SettingsHelper.
                key.DeleteSubKeyTree(subkey, false);
            }
        }
    }
}
