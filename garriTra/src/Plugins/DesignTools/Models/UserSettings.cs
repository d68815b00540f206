/*
 * Holds immutable task pane settings and round-trips them as JSON through the
 * TaskPaneUserSettings2 application setting, with Load reading and Save writing the whole object.
 */
using System.Collections.Generic;
using garriTra.Helpers.SettingsHelper;
using Newtonsoft.Json;

namespace garriTra.Plugins.DesignTools.Models
{
    public class UserSettings
    {
        private readonly bool isAutoStart;
        private readonly Unit unit;
        private readonly bool isHeaderVisible;
        private readonly bool isHelpVisible;
        private readonly List<DesignToolsKind> visibilityKinds;

       /// <summary>
       /// Json.NET calls this constructor; the nullable parameters let missing or null JSON values
       /// fall back to the defaults through ??, while visibilityKinds stays null when absent.
       /// </summary>
       [JsonConstructor]
        public UserSettings(bool? isAutoStart = true, bool? isHeaderVisible = true, bool? isHelpVisible = true, Unit? unit = Unit.Centimeter, List<DesignToolsKind> visibilityKinds = null)
        {
            this.isAutoStart = isAutoStart ?? true;
            this.unit = unit ?? Models.Unit.Centimeter;
            this.isHeaderVisible = isHeaderVisible ?? true;
            this.isHelpVisible = isHelpVisible ?? true;
            this.visibilityKinds = visibilityKinds;
        }

        public bool IsAutoStart => this.isAutoStart;

        public Unit Unit => unit;

        public bool IsHeaderVisible => isHeaderVisible;

        public bool IsHelpVisible => isHelpVisible;

        public List<DesignToolsKind> VisibilityKinds => visibilityKinds;

        public static UserSettings Load()
        {
            // Returns the defaults when nothing is stored.
            return Properties.Settings.Default.GetJsonSetting(nameof(Properties.Settings.TaskPaneUserSettings2), defaultValue: new UserSettings());
        }

        /// <summary>
        /// Writes this instance under the same setting key that Load reads from.
        /// </summary>
        public void Save()
        {
            Properties.Settings.Default.SetJsonSetting(nameof(Properties.Settings.TaskPaneUserSettings2), this);
        }
    }
}
