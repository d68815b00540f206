namespace garriTra.Plugins.PresentationRating
{
    public class PluginInfos
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        public const string PluginName = "garriTra.Plugins.PresentationRating";

        /// <summary>
        /// 插件发布者
        /// </summary>
        public const string PluginPublisher = "lorneRix";

        /// <summary>
        /// 插件版本
        /// </summary>
        public const string PluginVersion = "1.0.0";

        /// <summary>
        /// 插件描述
        /// </summary>
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";

        /// <summary>
        /// 插件版权
        /// </summary>
        public const string PluginCopyright = "Copyright © 2016-2019 Contoso Software Corporation";

        /// <summary>
        /// A GUID written as a string without braces. Because it is const, its value is copied into
        /// calling code at compile time.
        /// </summary>
        public const string PluginIdentifier = "043BA4FB-1003-49B2-B30A-7AF97333069A";
    }
}
