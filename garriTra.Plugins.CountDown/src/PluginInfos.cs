/*
 * Holds the plugin's fixed descriptive strings as compile-time constants; PluginName also serves
 * as the plugin's Id through Plugin.Id.
 */
namespace garriTra.Plugins.CountDown {
    /// <summary>
    /// C# inlines const values into every assembly that reads them, so callers compiled earlier
    /// keep the old values until rebuilt.
    /// </summary>
    public class PluginInfos {

        #region 插件基本信息
        //重要：修改后需要生成，再替换到主程序 Lib 对应的文件中（debug 状态只需要重启宿主即可生效）
        /// <summary>
        /// 插件名称（插件的唯一标识）
        /// </summary>
        public const string PluginName        = "garriTra.Plugins.CountDown";
        public const string PluginPublisher   = "lorneRix";
        public const string PluginVersion     = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Sample Software Co., Ltd.";
        #endregion 插件基本信息

        /// <summary>
        /// 设置的唯一标识
        /// </summary>
        public const string PluginIdentifier = "a66b31c2-a3cf-42f3-9eed-0f106569a26c";
    }
}
