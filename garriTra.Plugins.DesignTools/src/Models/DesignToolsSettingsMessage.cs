/*
 * An MvvmCross messenger message that carries a UserSettings instance from the given sender to
 * subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace garriTra.Plugins.DesignTools.Models
{
    /// <summary>
    /// DockTools设置消息，包含是否默认呈现TaskPane和Dock Tools的可见性、数据单位
    /// </summary>
    public class DesignToolsSettingsMessage : MvxMessage
    {
        private readonly UserSettings userSettings;

        /// <summary>
        /// The sender goes to the MvxMessage base, and the settings are stored unchanged, even if
        /// null.
        /// </summary>
        public DesignToolsSettingsMessage(object sender, UserSettings userSettings) : base(sender)
        {
            this.userSettings = userSettings;
        }

        /// <summary>
        /// 设置结果集
        /// </summary>
        public UserSettings UserSettings => userSettings;

    }
}
