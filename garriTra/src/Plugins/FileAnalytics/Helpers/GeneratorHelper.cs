using garriTra.Plugins.FileAnalytics.Models;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.FileAnalytics.Helpers;

public static class GeneratorHelper
{
    /// <summary>
    /// Shows the slide, master or layout of a clicked size node in the active document window.
    /// </summary>
    public static void Navigate(IOpenXmlPartSize size, Application application)
    {
        var window = application?.ActiveWindow;
        if (window != null)
            size.GoToPosition(window);
    }
}
