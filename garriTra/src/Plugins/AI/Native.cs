/*
 * Exposes a COM-visible "AI" native object whose RefreshRibbonControls call finds the add-in's
 * Plugin instance and refreshes its ribbon controls on a thread-pool task.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using garriTra.Models.Client;
using garriTra.Models.Plugin;

namespace garriTra.Plugins.AI;

[Native("AI")]
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class Native : INative {
    private readonly IAddin _addin;
    private readonly IDownloadManager _downloadManager;

    public Native(IAddin addin, IDownloadManager downloadManager) {
        _addin = addin;
        _downloadManager = downloadManager;
    }

    public object RefreshRibbonControls(INative.Message config) {
        return Task.Run(async () => {
            // Single throws unless exactly one Plugin is registered; the caller gets the Task back
            // as an object and is not blocked while it runs.
            await MvvmCross.Mvx.IoCProvider.Resolve<IAddin>().Plugins.OfType<Plugin>().Single().RefreshRibbonControls();
        });
    }
}
