/*
 * Extension methods that look up a plugin in an add-in's Plugins list by id, then call a method on
 * it by name through InvokeHelper.
 */
using System;
using System.Linq;
using garriTra.Helpers.ComHelper;
using garriTra.Models.Plugin;

namespace garriTra.Models.Helpers
{
    public static class PluginsHelper
    {
        public static IPlugin GetPlugin(this IAddin addin, string pluginId)
        {
            // The match ignores case, so "Abc" finds "abc". On duplicate ids the first in list
            // order wins, and null is returned when none matches.
            return addin.Plugins.FirstOrDefault(plugin => string.Equals(plugin.Id, pluginId, StringComparison.OrdinalIgnoreCase));
        }

        public static void ExecutePluginMethod(this IAddin addin, string pluginId, string methodName)
        {
            var plugin = addin.GetPlugin(pluginId);
            // The argument array holds one element, which is null.
            InvokeHelper.InvokeMethod(plugin, methodName, new object[1], true);
        }
    }
}
