using System;
using System.Threading.Tasks;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools;

/// <summary>
/// Runs a piece of work on PowerPoint for the web-bridge tools. The bridge calls the tools on
/// PowerPoint's own thread, so the work runs at once; a failure ends up in the returned task,
/// where NativeHelper.Try reports it. The name tells the work apart in a debugger only.
/// </summary>
public static class ApplicationInvokeExtensions
{
    public static Task Invoke(this Application application, Action action, string name = null)
    {
        try
        {
            action();
            return Task.CompletedTask;
        }
        catch (Exception ex)
        {
            return Task.FromException(ex);
        }
    }
}
