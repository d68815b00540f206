/*
 * Exposes a static list of library system settings. Callers look up one setting by content kind or
 * by ribbon control through extension methods, and both methods pass that shared list to
 * LibrarySystemSetting.GetSetting.
 */
using System.Collections.Generic;
using Microsoft.Office.Core;
using garriTra.Models.Session.Content;
using garriTra.Plugins.Libraries.Models;

namespace garriTra.Plugins.Libraries.Helpers
{
    public static class LibrarySystemSettingsHelper
    {
        #region Static Fields

        private static Dictionary<string, object> _systemSettings;
        private static List<LibrarySystemSetting> _systemSettingsList;

        #endregion

        #region Get Methods


        public static List<LibrarySystemSetting> GetSettings()
        {
            return _systemSettingsList;
        }

        /// <summary>
        /// Callable as kind.GetSetting(). The matching itself is done by LibrarySystemSetting.
        /// </summary>
        public static LibrarySystemSetting GetSetting(this ContentKind type)
        {
            return LibrarySystemSetting.GetSetting(_systemSettingsList, type);
        }

        public static LibrarySystemSetting GetSetting(this IRibbonControl control)
        {
            return LibrarySystemSetting.GetSetting(_systemSettingsList, control);
        }
        #endregion
    }
}
