/*
 * Builds a process-wide lookup of localized values from the generated resource classes in loaded
 * assemblies whose names start with garriTra. The single instance is created on first use of the
 * type and finds each class's ResourceManager once. Setting Culture pushes that culture to the
 * current thread and to every class with a static Culture property, refills the cached key/value
 * table, then raises change notifications. The static getters read only that cache, so they find
 * nothing until Culture is first set to something other than the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using MvvmCross.ViewModels;

namespace garriTra.Themes.Core
{
    /// <summary>
    /// 本地化管理器，从程序集的资源中加载多语言资源
    /// </summary>
    public class LocalizationManager : MvxNotifyPropertyChanged
    {
        private readonly Dictionary<Type, ResourceManager> _resourceManagers;
        private System.Globalization.CultureInfo _culture;
        private static readonly LocalizationManager _instance;

        /// <summary>
        /// 单例实例
        /// </summary>
        public static LocalizationManager Instance => _instance;

        /// <summary>
        /// 获取或设置当前文化
        /// </summary>
        public System.Globalization.CultureInfo Culture
        {
            get => _culture;
            set
            {
                // Setting the same culture again does nothing; since the field starts as the
                // invariant culture, assigning that culture first leaves the cache empty.
                if (Equals(_culture, value))
                    return;

                _culture = value;

                // Only the calling thread's cultures change; other threads keep theirs.
                System.Threading.Thread.CurrentThread.CurrentCulture = value;
                System.Threading.Thread.CurrentThread.CurrentUICulture = value;

                // The cache is refilled before either notification fires, so handlers already read
                // the new values.
                RefreshResources();
                RaisePropertyChanged(nameof(Culture));
                CultureChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 获取当前资源
        /// </summary>
        public Dictionary<string, object> Resources => _resources;


        public event EventHandler<EventArgs> CultureChanged;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static LocalizationManager()
        {
            _instance = new LocalizationManager();
        }

        /// <summary>
        /// 私有构造函数
        /// </summary>
        private LocalizationManager()
        {
            // Only assemblies already loaded when the type is first touched are scanned; ones
            // loaded later are not picked up.
            _resourceManagers = GetResourceManagers(AppDomain.CurrentDomain.GetAssemblies())
                 .ToDictionary(x => x.Key, x => x.Value);
            _resources = new Dictionary<string, object>();
            _culture = System.Globalization.CultureInfo.InvariantCulture;
        }

        /// <summary>
        /// 刷新所有资源
        /// </summary>
        private void RefreshResources()
        {
            // Keys from all tables share one cache: when two tables define the same key, whichever
            // table is read later overwrites the other's value.
            _resources.Clear();

            foreach (var kvp in _resourceManagers)
            {
                var propertyInfo = kvp.Key.GetProperty("Culture", BindingFlags.Static | BindingFlags.Public);

                // Generated resource classes format their own lookups with this static Culture;
                // classes without the property are skipped silently.
                propertyInfo?.SetValue(null, _culture);

                foreach (System.Collections.DictionaryEntry entry in GetEntries(kvp.Value))
                {
                    _resources[entry.Key.ToString()] = entry.Value;
                }
            }
        }

        /// <summary>
        /// 按键获取指定类型的资源
        /// </summary>
        /// <remarks>
        /// 此方法主要用于在DLL中获取资源字典中的特定资源项
        /// </remarks>
        public static T GetResource<T>(string key)
        {
            // A missing key and a value of another type both yield default(T), for example null
            // for string or 0 for int, so callers cannot tell the two cases apart.
            if (Instance.Resources.TryGetValue(key, out var value) && value is T)
                return (T)value;
            return default;
        }

        /// <summary>
        /// 按键获取资源对象
        /// </summary>
        public static object GetObject(string key) => GetResource<object>(key);

        /// <summary>
        /// 按键获取字符串资源
        /// </summary>
        public static string GetString(string key) => GetResource<string>(key);


        /// <summary>
        /// 获取所有资源管理器
        /// </summary>
        private Dictionary<Type, ResourceManager> GetResourceManagers(IEnumerable<Assembly> assemblies) =>
            assemblies
                .Where(a => a.FullName.StartsWith("garriTra"))
                .SelectMany(ThisAddin.LoadableTypes)
                .Where(t => t != null && t.FullName?.Contains("Properties.Resources") == true)
                .ToDictionary(
                    t => t,
                    t => ResourceManagerOf(t)
                )
                .Where(pair => pair.Value != null)
                .ToDictionary(pair => pair.Key, pair => pair.Value);

        /// <summary>
        /// The ResourceManager of a generated Resources class; null where it cannot be made (its
        /// assembly's attributes name WPF types and no WPF is installed).
        /// </summary>
        private static ResourceManager ResourceManagerOf(Type type)
        {
            try
            {
                // A getter that throws surfaces here as TargetInvocationException; any other
                // exception type still reaches the caller.
                return type.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public)?.GetValue(null, null) as ResourceManager;
            }
            catch (TargetInvocationException)
            {
                return null;
            }
        }

        /// <summary>
        /// 当前文化下的资源缓存
        /// </summary>
        private readonly Dictionary<string, object> _resources;

        /// <summary>
        /// 获取资源管理器中的所有条目
        /// </summary>
        private IEnumerable<System.Collections.DictionaryEntry> GetEntries(ResourceManager resourceManager)
        {
            // If either set cannot be loaded, the whole table yields nothing rather than a partial
            // set.
            // (A table with no resources in its assembly throws rather than giving null.)
            IEnumerable<System.Collections.DictionaryEntry> resourceSet = null, resourceSet2 = null;
            try
            {
                resourceSet = resourceManager.GetResourceSet(_culture, createIfNotExists: true, tryParents: true)?.OfType<System.Collections.DictionaryEntry>();
                resourceSet2 = resourceManager.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, createIfNotExists: true, tryParents: true)?.OfType<System.Collections.DictionaryEntry>();
            }
            catch (MissingManifestResourceException)
            {
            }
            if (resourceSet == null || resourceSet2 == null)
                yield break;

            // The requested culture's entries come first and GroupBy keeps each key's first entry,
            // so a key present in both sets takes the culture's value, while keys found only in
            // the invariant set fill the gaps.
            foreach (var entry in resourceSet.Concat(resourceSet2).GroupBy(e => e.Key).Select(g => g.First()))
            {
                yield return entry;
            }
        }
    }
}
