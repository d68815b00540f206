using System;
using System.Linq;

namespace garriTra.Core
{
    /// <summary>
    /// Tells which of the asked Windows versions the running system is.
    /// </summary>
    public static class OperatingSystems
    {
        public enum Version
        {
            Windows11
        }

        /// <summary>
        /// Returns those of the given versions that match the running system, so a single match
        /// gives a one-element array.
        /// </summary>
        public static Version[] WindowsVersions(params Version[] versions)
        {
            return versions.Where(IsRunning).ToArray();
        }

        private static bool IsRunning(Version version)
        {
            var os = Environment.OSVersion;
            if (os.Platform != PlatformID.Win32NT)
            {
                return false;
            }

            switch (version)
            {
                case Version.Windows11:
                    // Windows 11 still reports 10.0; its builds start at 22000.
                    return os.Version.Major == 10 && os.Version.Build >= 22000;
                default:
                    return false;
            }
        }
    }
}
