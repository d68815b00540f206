/*
 * Holds the export dialog's single user option as an immutable object saved as JSON; Newtonsoft
 * uses the bool constructor when reading it back.
 */
namespace garriTra.Plugins.ExportImagePres.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// 设置「导出图片演示」
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// 构造「导出图片演示」配置
        /// </summary>
        public UserSettings()
        {
            // An object built this way has the Explorer-opening option turned on.
            IsOpenExploreAfterDone = true;
        }

        /// <summary>
        /// 构造「导出图片演示」配置
        /// </summary>
        /// <param name="isOpenExploreAfterDone"></param>
        [JsonConstructor]
        public UserSettings(bool isOpenExploreAfterDone)
        {
            IsOpenExploreAfterDone = isOpenExploreAfterDone;
        }

        /// <summary>导出完成后打开资源管理器</summary>
        public bool IsOpenExploreAfterDone { get; }
    }
}
