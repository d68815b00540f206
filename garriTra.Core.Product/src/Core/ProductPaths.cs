/*
 * Resolves and creates the product's folders once at type initialization and exposes them as
 * read-only properties. Only the temp folder can change: GetTempFolder and SetTempFolder both
 * write it to a static field and keep it in step with the TempPath application setting. Data,
 * Logs, Logs\Archives and the browser engine folder under the roaming application data root are
 * created up front, along with a temp subfolder. Resource and executable paths are built relative
 * to the folder holding this assembly, and RegistrySettingsHelper takes its registry key path from
 * here.
 */
using System;
using System.IO;

namespace garriTra.Core
{
    public static class ProductPaths
    {
        private static string tempFolder;
        private static readonly string defaultTempFolder;
        private static readonly string appDataFolder;
        private static readonly string desktopFolder;
        private static readonly string logFolder;
        private static readonly string archFolder;
        private static readonly string logPath;
        private static readonly bool isDomainIsolated;
        private static readonly string displayPath;
        private static readonly string archName;
        private static readonly string tutorialPath;
        private static readonly string browserFolder;
        private static readonly string toolkitPath;
        private static readonly string optionsPath;

        /// <summary>
        /// This runs once, before the first use; if any CreateDirectory call throws, the type fails
        /// to initialize and every later access to ProductPaths throws TypeInitializationException.
        /// </summary>
        static ProductPaths()
        {
            desktopFolder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            defaultTempFolder = Path.Combine(Path.GetTempPath(), CommonRegistry.Namespace);
            // Each property used in this constructor reads a field assigned just above it, so
            // reordering these steps would pass null to CreateDirectory or Path.Combine.
            Directory.CreateDirectory(DefaultTempFolder);
            var localRootDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductInfos.Publisher, ProductInfos.Name);
            appDataFolder = Path.Combine(localRootDir, "Data");
            Directory.CreateDirectory(DataFolder);
            logFolder = Path.Combine(localRootDir, "Logs");
            Directory.CreateDirectory(LogsFolder);
            archFolder = Path.Combine(LogsFolder, "Archives");
            Directory.CreateDirectory(LogArchivesFolder);
            logPath = Path.Combine(LogsFolder, "Current.log");
            browserFolder = Path.Combine(localRootDir, ProductInfos.BrowserEngine);
            Directory.CreateDirectory(BrowserFolder);
            // Trailing backslashes are trimmed so that a base directory such as C:\App\ matches
            // C:\App as GetDirectoryName returns it; the comparison is ordinal and case-sensitive.
            var appDomainBase = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\');
            var assemblyFolder = Path.GetDirectoryName(typeof(ProductPaths).Assembly.Location);
            isDomainIsolated = string.Equals(appDomainBase, assemblyFolder);
            displayPath = assemblyFolder;
            // A 64-bit process gets the suffix "-arm" and any other process gets ".arm";
            // DomainArchFolder and AssemblyResolveHelper append it to the add-in folder.
            archName = Environment.Is64BitProcess ? "-arm" : ".arm";
            tutorialPath = Path.Combine(Path.Combine(AppDomainFolder, "Resources"), "Introduction.html");
            toolkitPath = Path.Combine(AppDomainFolder, "Toolkit.exe");
            // This is a relative key path, which RegistrySettingsHelper opens under HKCU and HKLM.
            optionsPath = @"Software\" + ProductInfos.Publisher + @"\" + ProductInfos.Name;
        }
        /// <summary>
        /// The TempPath setting is read again on every call. An exception while reading it, an
        /// empty value or a folder that can't be created all fall back to DefaultTempFolder, which
        /// the static constructor has already created. The result is also cached in the field that
        /// TempFolder returns.
        /// </summary>
        public static string GetTempFolder()
        {
            try
            {
                tempFolder = AppSettings.Default.TempPath;
            }
            catch (Exception)
            {
                tempFolder = DefaultTempFolder;
            }
            if (string.IsNullOrEmpty(tempFolder))
            {
                tempFolder = DefaultTempFolder;
            }
            try
            {
                Directory.CreateDirectory(tempFolder);
            }
            catch
            {
                tempFolder = DefaultTempFolder;
            }

            return tempFolder;
        }
        /// <summary>
        /// Empty input resets to the default; otherwise the path is made absolute and created
        /// before being stored, so an invalid path throws and nothing is saved. Returns the folder now
        /// in use.
        /// </summary>
        public static string SetTempFolder(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                tempFolder = DefaultTempFolder;
            }
            else
            {
                var lorneRixTemp = Path.GetFullPath(value);
                Directory.CreateDirectory(lorneRixTemp);
                tempFolder = lorneRixTemp;
            }
            // The setting is saved only after the folder was created, so a path that just failed
            // to be created is never stored.
            AppSettings.Default.TempPath = tempFolder;
            AppSettings.Default.Save();
            return tempFolder;
        }

        /// <summary>
        /// The temp folder in use: the one last set or read, else the setting's.
        /// </summary>
        public static string TempFolder => tempFolder ?? GetTempFolder();
        public static string DefaultTempFolder => defaultTempFolder;
        public static string DataFolder => appDataFolder;
        public static string DesktopFolder => desktopFolder;
        public static string LogsFolder => logFolder;
        public static string LogArchivesFolder => archFolder;
        public static string LogFilePath => logPath;
        public static bool IsAppDomainIsolated => isDomainIsolated;
        public static string AppDomainFolder => displayPath;
        public static string AppDomainArchName => archName;
        /// <summary>
        /// The architecture subfolder of the add-in's folder (native libraries, the browser's subprocess).
        /// </summary>
        public static string DomainArchFolder => Path.Combine(AppDomainFolder, AppDomainArchName);
        public static string IntroductionFilePath => tutorialPath;
        public static string ToolkitFilePath => toolkitPath;
        /// <summary>
        /// The browser program (038) beside the add-in.
        /// </summary>
        public static string WebBrowserProgramFilePath => Path.Combine(AppDomainFolder, "garriTra.Client.WebBrowser.exe");
        public static string BrowserFolder => browserFolder;
        public static string SettingsRegistryPath => optionsPath;
    }
}
