namespace garriTra.Plugins.CropPictures
{
    public class PluginInfos
    {
        /// <summary>
        /// Same string that Plugin.Id returns.
        /// </summary>
        public const string PluginName = "garriTra.Plugins.CropPictures";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Sample Studio Co., Ltd.";
        public const string PluginIdentifier = "d4ca1471-479c-4e64-ab58-e7bd5203775c";
    }
}
