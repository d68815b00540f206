/*
 * Messenger message that hands a UserSettings object from its sender to subscribers; the settings
 * reference is set once at construction and is read-only afterwards.
 */
namespace garriTra.Plugins.DesignTools.Models
{
    using MvvmCross.Plugin.Messenger;

    public class DesignToolsSettingsMessage : MvxMessage
    {
        private readonly UserSettings _userSettings;

        public DesignToolsSettingsMessage(object sender, UserSettings userSettings) : base(sender)
        {
            _userSettings = userSettings;
        }

        public UserSettings UserSettings
        {
            get
            {
                return _userSettings;
            }
        }
    }
}
