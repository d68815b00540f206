/*
 * Extension that finds an add-in's plugin by its runtime type's full name, ignoring case,
 * returning null when none matches.
 */
using System;
using System.Linq;

#nullable enable

namespace garriTra.Models.Plugin
{
    public static class PluginsHelper
    {
        public static IPlugin? GetPlugin(this IAddin addin, string typeFullName)
        {
            return addin.Plugins.FirstOrDefault(plugin => string.Equals(plugin?.GetType()?.FullName, typeFullName,
                StringComparison.OrdinalIgnoreCase));
        }
    }
}
