#region

using Microsoft.Office.Core;
using garriTra.Models.Plugin;

#endregion

namespace garriTra.Plugins.ExportImages
{
    public class PluginInfos
    {
        #region Public Fields

        /// <summary>
        /// Plugin.Id returns this same text as its own literal, so a rename must change both.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.ExportImages";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Example Software Ltd.";

        public const string PluginIdentifier = "c1cb000b-00bc-4922-aebf-86e44721a0bc";

        #endregion
    }
}
