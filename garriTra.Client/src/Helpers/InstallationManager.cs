/*
 * Provides one shared instance that lazily reads the installation source and parameters strings
 * through RegistryHelper and caches them. Each property reads on its first get. A read that throws
 * caches an empty string, so later gets return it without retrying.
 */
using System;
using System.Windows.Forms;
using garriTra.Client.Helpers; 

namespace garriTra.Client.Helpers
{
    public class InstallationManager
    {
        private string _installationSource;
        private readonly string _installationSourceKeyName;
        private string _installationParameters;
        private readonly string _installationParametersKeyName;
        private static readonly InstallationManager _instance = new InstallationManager();

        /// <summary>
        /// An explicit static constructor keeps the type from being marked beforefieldinit, so
        /// _instance is created on first use of the class rather than at an earlier time chosen by
        /// the runtime.
        /// </summary>
        static InstallationManager()
        {
        }

        private InstallationManager()
        {
            _installationSourceKeyName = "InstallationSource";
            _installationParametersKeyName = "InstallationParameters";
        }

        public static InstallationManager Instance => _instance;

        public string Source
        {
            get
            {
                // Null means not yet loaded. If the registry read itself returns null, the read is
                // repeated on the next get.
                if (_installationSource != null)
                {
                    return _installationSource;
                }

                try
                {
                    _installationSource = RegistryHelper.ReadStringFromRegistry(_installationSourceKeyName);
                }
                catch (Exception)
                {
                    _installationSource = string.Empty;
                }

                return _installationSource;
            }
        }

        public string Parameters
        {
            get
            {
                if (_installationParameters != null)
                {
                    return _installationParameters;
                }

                try
                {
                    _installationParameters = RegistryHelper.ReadStringFromRegistry(_installationParametersKeyName);
                }
                catch (Exception)
                {
                    _installationParameters = string.Empty;
                }

                return _installationParameters;
            }
        }
    }
}
