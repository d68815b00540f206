/*
 * Provides one shared instance whose Value reads the installation source through RegistryHelper
 * and caches the result in memory, so later reads skip the lookup.
 */
using System;
using System.Windows;

namespace garriTra.Client.Helpers
{
    public class InstallationSourceManager
    {
        private static readonly InstallationSourceManager instance;
        

        readonly string KEY_INSTALLATION_SOURCE = "InstallationSource";
        /// <summary>
        /// Null means not loaded yet, so a null result from the helper leads to another read next
        /// time.
        /// </summary>
        private string _memoryValue = null;



        static InstallationSourceManager()
        {
            instance = new InstallationSourceManager();
        }

        private InstallationSourceManager()
        {
        }

        public static InstallationSourceManager Instance
        {
            get
            {
                return instance;
            }
        }

        public string Value
        {
            get
            {
                if (_memoryValue != null)
                    return _memoryValue;

                try
                {
                    _memoryValue = RegistryHelper.ReadStringFromRegistry(KEY_INSTALLATION_SOURCE);
                }
                catch (Exception)
                {
                    // A failed read caches an empty string, so it is not retried.
                    _memoryValue = string.Empty;
                }
                

                return _memoryValue;
            }
        }
    }
}
