/*
 * Works out which host the code runs in and caches the result in a static field shared by both
 * public overloads, so the first successful call decides for all later ones. WPS Office is checked
 * first, either by one of its executables sitting in the given directory (the application path or
 * the add-in domain's base directory) or by the current process's lowercased file name. Otherwise
 * the host version string is parsed and mapped to a PowerPoint release.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using garriTra.Helpers.FileSystemHelper;
using garriTra.Helpers.Properties;
using MvvmCross;
using MvvmCross.Logging;
using AddinExpress.MSO;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Helpers.ApplicationHelper
{
    public static class VersionHelper
    {
        private static Version _version = Version.Unkown;

        private static readonly string[] WPSexes = {"wpp.exe", "wpsoffice.exe", "wps.exe"};

        public static Version GetVersion(this PowerPoint.Application application)
        {
            return GetVersion(application.Version, application.Path);
        }

        public static Version GetVersion(this ADXAddinModule adxAddinModule)
        {
            return GetVersion(adxAddinModule.HostVersion, adxAddinModule.ADXAppDomain.BaseDirectory);
        }

        private static Version GetVersion(string hostVersion, string path)
        {
            // Only a known result is cached; if detection ends in Version.Unkown, the next call
            // tries again.
            if (_version != Version.Unkown) return _version;

            try
            {
                var fileName = Path.GetFileName(Process.GetCurrentProcess().MainModule?.FileName.ToLower());
                if (WPSexes.Any(s => File.Exists(Path.Combine(path, s))) || WPSexes.Contains(fileName))
                {
                    _version = Version.PowerPointWps;

                    return _version;
                }
            }
            catch (Exception error)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(error, "fail to get application version from process");
            }

            try
            {
                // Parsing is culture-invariant and allows only a decimal point, so "16.0" gives 16
                // and maps to PowerPoint2016, while "14.0" maps to PowerPoint2010.
                var version =
                    double.Parse(hostVersion, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
                // Values below 11 match no branch, which leaves _version as Version.Unkown.
                if (version >= 16)
                    _version = Version.PowerPoint2016;
                else if (version >= 15)
                    _version = Version.PowerPoint2013;
                else if (version >= 14)
                    _version = Version.PowerPoint2010;
                else if (version >= 12)
                    _version = Version.PowerPoint2007;
                else if (version >= 11)
                    _version = Version.PowerPoint2003;

                return _version;
            }
            catch (Exception error)
            {
                Mvx.IoCProvider.Resolve<IMvxLog>().Error(error, "fail to get application version from application");
            }

            return Version.Unkown;
        }
    }
}
