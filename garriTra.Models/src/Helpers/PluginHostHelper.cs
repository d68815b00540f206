/*
 * Extension methods on a plugin host that find a plugin by id, call a named method on it, and
 * collect the task panes opened for a given view model type.
 */
using System.Collections.Generic;
using AddinExpress.MSO;
using garriTra.Helpers.ComHelper;
using garriTra.Models.Plugin;
using System.Linq;

namespace garriTra.Models.Helpers
{
    public static class PluginHostHelper
    {
        public static IPlugin GetPlugin(this IPluginHost host, string pluginId)
        {
            // The id match ignores case using ordinal comparison, the first match wins, and null
            // comes back when no plugin matches.
            return host.Plugins.FirstOrDefault(plugin => string.Equals(plugin.Id, pluginId, System.StringComparison.OrdinalIgnoreCase));
        }

        public static void ExecutePluginMethod(this IPluginHost host, string pluginId, string methodName)
        {
            var plugin = host.GetPlugin(pluginId);

            // The argument array holds a single null element.
            InvokeHelper.InvokeMethod(plugin, methodName, new object[1], true);
        }

        public static List<CustomTaskPane> GetTaskPanes(this IPluginHost host, System.Type viewModelType)
        {
            // Type equality here is exact, so panes whose view model is a subclass do not match,
            // and an empty list comes back when none match.
            return host.PluginTaskPanes.Where(pane => pane.Args.ViewModelType == viewModelType).Select(pane => pane.View).ToList();
        }
    }
}
