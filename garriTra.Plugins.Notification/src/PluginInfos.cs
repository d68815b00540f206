/*
 * Fixed plugin metadata. Plugin returns PluginIndentifier as its Id and PluginVersion as its
 * Version.
 */
using System.Runtime.CompilerServices;

// 插件信息
namespace garriTra.Plugins.Notification
{
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.Notification";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";
        public const string PluginCopyright = "Copyright © 2016-2018 Sample Software Studio";
        public const string PluginIndentifier = "0929fbe3-6d08-4c72-8339-db7d22250ba1";
    }
}
