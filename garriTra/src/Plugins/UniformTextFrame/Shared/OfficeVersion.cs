using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.UniformTextFrame.Shared
{
    /// <summary>
    /// Office releases by their major version number.
    /// </summary>
    public enum OfficeVersion
    {
        Unknown = 0,
        Office2007 = 12,
        Office2010 = 14,
        Office2013 = 15,
        Office2016 = 16
    }

    public static class OfficeVersionHelper
    {
        /// <summary>
        /// The release of the running PowerPoint, read from the major part of its version ("16.0").
        /// </summary>
        public static OfficeVersion GetOfficeVersion(this Application application)
        {
            var version = application?.Version;
            var dot = version?.IndexOf('.') ?? -1;
            return int.TryParse(dot < 0 ? version : version.Substring(0, dot), out var major)
                ? (OfficeVersion)major
                : OfficeVersion.Unknown;
        }
    }
}
