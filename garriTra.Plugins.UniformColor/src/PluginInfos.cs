namespace garriTra.Plugins.UniformColor
{
    /// <summary>
    /// Constants describing the plugin. PluginName equals Plugin.Id, so change both together.
    /// </summary>
    public class PluginInfos
    {
        public const string PluginName = "garriTra.Plugins.UniformColor";
        public const string PluginPublisher = "lorneRix";
        public const string PluginVersion = "1.0.0";
        public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
        public const string PluginCopyright = "Copyright © 2016-2019 Contoso Software Co., Ltd.";
        public const string PluginIdentifier = "de380aff-115d-45aa-a67b-702d0130662e";
    }
}
