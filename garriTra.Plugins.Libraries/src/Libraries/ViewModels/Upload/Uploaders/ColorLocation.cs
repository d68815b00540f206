/*
 * Two color locations; without StringEnumConverter, Json.NET writes them as numbers by default.
 */
using Newtonsoft.Json;
using garriTra.Models.Session.Content;

namespace garriTra.Plugins.Libraries.ViewModels.Upload.Uploaders
{
    public enum ColorLocation
    {
        Active,
        Local
    }
}
