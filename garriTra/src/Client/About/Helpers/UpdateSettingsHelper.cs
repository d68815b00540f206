/*
 * Reads and writes the update channel in the application settings, storing it as the enum's name
 * string.
 */
using System;
using SettingsStore = garriTra.Properties.Settings;

namespace garriTra.Client.About.Helpers
{
    /// <summary>
    /// 升级相关配置
    /// </summary>
    public static class UpdateSettingsHelper
    {
        /// <summary>
        /// 读取配置
        /// </summary>
        public static Models.UpdateChannel GetUpdateChannel()
        {
            // A stored value that is null, empty or not a channel name fails to parse, so Release
            // is returned.
            if (Enum.TryParse(SettingsStore.Default.UpdateChannel, out Models.UpdateChannel channel))
                return channel;

            return Models.UpdateChannel.Release;
        }
        /// <summary>
        /// 保存配置
        /// </summary>
        public static void SaveUpdateChannel(Models.UpdateChannel updateChannel)
        {
            SettingsStore.Default.UpdateChannel = updateChannel.ToString();
            SettingsStore.Default.Save();
        }
    }
}
