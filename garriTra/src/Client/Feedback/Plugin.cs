/*
 * Adds the feedback button to the Office ribbon. The plugin hands every ribbon callback to one
 * RibbonButtonsOnlineManager, which supplies the button's content and handles clicks. Initialize
 * starts a refresh of that manager and does not wait for it. Terminate does nothing.
 */
using System;
using System.Drawing;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using garriTra.Models.Plugin;
using garriTra.Themes.Extensions.Models.Ribbon;

namespace garriTra.Client.Feedback;

[Plugin(920)]
public class Plugin : IPlugin
{
    private readonly RibbonButtonsOnlineManager _me;

    public Plugin()
    {
        // All ribbon callbacks below delegate to this single manager, which supplies the button's
        // image, text, visibility and action; it serves the ribbon's RibbonButtonFeedback.
        _me = new RibbonButtonsOnlineManager("Feedback", "RibbonButtonFeedback", 1, null, null);
    }


    /// <summary>
    /// The button is loaded from the web service at start.
    /// </summary>
    public async Task Initialize()
    {
        // The task is discarded, so Initialize returns before the refresh finishes and startup
        // does not wait for the web service.
        _ = RefreshRibbonControls();
        await Task.CompletedTask;
    }

    public async Task Terminate()
    {
        await Task.CompletedTask;
    }

    /// <summary>
    /// Can be called again later to reload the button's content through the manager.
    /// </summary>
    public async Task RefreshRibbonControls()
    {
        await _me.Refresh();
    }

    public Bitmap RibbonButtonFeedback_GetImage(Microsoft.Office.Core.IRibbonControl control)
    {
        return _me.GetImage(control);
    }

    public string RibbonButtonFeedback_GetLabel(Microsoft.Office.Core.IRibbonControl control)
    {
        return _me.GetLabel(control);
    }

    public string RibbonButtonFeedback_GetDescription(Microsoft.Office.Core.IRibbonControl control)
    {
        return _me.GetDescription(control);
    }

    public string RibbonButtonFeedback_GetScreentip(Microsoft.Office.Core.IRibbonControl control)
    {
        return _me.GetScreenTip(control);
    }

    public string RibbonButtonFeedback_GetSupertip(Microsoft.Office.Core.IRibbonControl control)
    {
        return _me.GetSuperTip(control);
    }

    public bool RibbonButtonFeedback_GetVisible(Microsoft.Office.Core.IRibbonControl control)
    {
        return _me.GetVisible(control);
    }

    /// <summary>
    /// Ribbon action callbacks return void, so this method is async void; the ribbon gets control
    /// back at the first await, and the method cannot be awaited.
    /// </summary>
    public async void RibbonButtonFeedback_OnAction(Microsoft.Office.Core.IRibbonControl control)
    {
        await _me.OnAction(control);
    }
}
