/*
 * Builds the full path of powerpnt.exe inside the folder given by Application.Path, without
 * checking that the file exists.
 */
using Microsoft.Office.Interop.PowerPoint;

using System.IO;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class PathHelper
    {
        public static string GetAppliationPath(this Application application)
        {
            return Path.Combine(application.Path, "powerpnt.exe");
        }
    }
}
