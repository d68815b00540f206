// Stand-in for MvvmCross: plug-ins and the manager that loads each once.
using System;
using System.Collections.Generic;

namespace MvvmCross.Plugin
{
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin;
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly HashSet<Type> _loaded = new HashSet<Type>();

        /// <summary>
        /// Builds the plug-in through the IoC container and calls its Load once (again with forceLoad).
        /// </summary>
        public void EnsurePluginLoaded<TPlugin>(bool forceLoad = false) where TPlugin : IMvxPlugin
        {
            lock (_loaded)
            {
                if (!_loaded.Add(typeof(TPlugin)) && !forceLoad)
                    return;
            }
            var plugin = (IMvxPlugin)Mvx.IoCProvider.IoCConstruct(typeof(TPlugin));
            plugin.Load();
        }
    }
}
