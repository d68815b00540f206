/*
 * Extension method that returns the folder path reported by the PowerPoint application object,
 * passed through Path.Combine.
 */
using System.IO;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper;

public static class PathHelper
{
    #region Path

    public static string GetApplicationPath(this Application application)
    {
        return Path.Combine(application.Path, "");
    }

    #endregion
}
