namespace garriTra.Models.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.8.0.0")]
    [SettingsProvider(typeof(garriTra.Helpers.SettingsHelper.LocalSettingsProvider))]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());
        /// <summary>
        /// Default
        /// </summary>
        public static Settings Default =>
                                defaultInstance;
    }
}
