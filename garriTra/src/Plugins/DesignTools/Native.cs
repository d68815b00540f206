/*
 * Builds a COM-visible dictionary of design tool instances, keyed by a shortened type name, and
 * offers a helper that runs an action inside a new PowerPoint undo entry. The constructor finds
 * each concrete class implementing INativeDesignTools and creates it through the MvvmCross IoC
 * container. A type whose construction throws is logged and skipped, so the dictionary can lack
 * some tools.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using static MoreLinq.Extensions.ForEachExtension;

#endregion

namespace garriTra.Plugins.DesignTools;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
[garriTra.Models.Plugin.Native("DesignTools")]
public class Native : Dictionary<string, object>, INative
{
    public Native()
    {
        // Only assemblies whose full name starts with "garriTra" are scanned, so tool classes in
        // other assemblies are never registered.
        Type[] types = AppDomain.CurrentDomain.GetAssemblies()
                                .Where(assembly => assembly.FullName != null && assembly.FullName.StartsWith("garriTra"))
                                .SelectMany(assembly => assembly.GetTypes())
                                .Where(type => type is { IsInterface: false, IsClass: true, IsAbstract: false } &&
                                               typeof(INativeDesignTools).IsAssignableFrom(type))
                                .ToArray();

        types.ForEach(type =>
        {
            try
            {
                var i = (INativeDesignTools)Mvx.IoCProvider.IoCConstruct(type);
                // Replace is case-sensitive and removes every occurrence of lowercase "native", so
                // "Nativex" stays unchanged while "xnative" becomes "x".
                string name = type.Name.Replace("native", "");
                // The indexer overwrites, so two types that reduce to the same name leave only the
                // later one.
                this[name] = i;
            }
            catch (Exception ex)
            {
                Mvx.IoCProvider.Resolve<ILogger>().LogError(ex, $"Create {type.Name} Native failed");
            }
        });
    }

    public static async Task HandleWithUndoAndActive(Application application, Action handle, string message)
    {
        try
        {
            // The undo entry is started before handle runs, so the action's edits are grouped
            // under it.
            application.StartNewUndoEntry();
            handle?.Invoke();
        }
        catch (Exception ex)
        {
            // When handle throws, the caller sees message with the cause as the inner exception.
            throw new Exception(message, ex);
        }

        await Task.CompletedTask;
    }
}
