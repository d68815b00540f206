using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("garriTra.Plugins.Libraries")]
[assembly: AssemblyDescription("lorneRix")]
[assembly: AssemblyCompany("lorneRix")]
[assembly: AssemblyProduct("库")]
[assembly: AssemblyCopyright("Copyright © 2016-2019 Sample Studio Ltd.")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]
[assembly: AssemblyVersion("1.0.0")]
[assembly: AssemblyFileVersion("1.0.0")]
[assembly: ComVisible(false)]

namespace garriTra.Plugins.Libraries
{
    public class PluginInfos
    {
        /// <summary>
        /// Matches the string returned by Plugin.Id.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.Libraries";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Sample Studio Ltd.";
        public const string PluginIdentifier = "a6001784-13e1-4dce-b995-38b7e8fcbac2";
    }
}
