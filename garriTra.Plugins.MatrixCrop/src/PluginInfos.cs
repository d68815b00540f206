namespace garriTra.Plugins.MatrixCrop
{
	/// <summary>
	/// Plugin metadata; PluginName matches Plugin.Id.
	/// </summary>
	public class PluginInfos
	{
		public const string PluginName = "garriTra.Plugins.MatrixCrop";
		public const string PluginPublisher = "lorneRix";
		public const string PluginVersion = "1.0.0";
		public const string PluginDescription = "lorneRix, Make PowerPoint Design Easy!";
		public const string PluginCopyright = "Copyright © 2016-2019 Example Software Co., Ltd.";
		/// <summary>
		/// Keep this identifier fixed across releases so the plugin is seen as the same one.
		/// </summary>
		public const string PluginIdentifier = "cce1a467-3ca2-4ec1-8a56-1749558a6794";
	}
}
