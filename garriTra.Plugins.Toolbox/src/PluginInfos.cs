namespace garriTra.Plugins.Toolbox {
    public class PluginInfos {
        public const string PluginName = "garriTra.Plugins.Toolbox";

        public const string PluginPublisher = "lorneRix";

        public const string PluginVersion = "1.0.0";

        public const string PluginDescription = "lorneRix，让PPT设计简单起来！";

        public const string PluginCopyright = "Copyright © 2016-2018 示例软件有限公司";

        /// <summary>
        /// Const values are compiled into the assemblies that reference them, so those assemblies
        /// must be rebuilt after any change here.
        /// </summary>
        public const string PluginIndentifier = "2c6240c5-d9ed-458b-a071-af486f0c3c4b";
    }
}
