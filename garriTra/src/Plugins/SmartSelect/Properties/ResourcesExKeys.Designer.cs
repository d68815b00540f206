namespace garriTra.Plugins.SmartSelect.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for single key.
    /// </summary>
    public class ResourcesExKeys {

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public const string RibbonButtonSmartSelect_Image = "RibbonButtonSmartSelect_Image";

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public const string SmartSelect_Tutorial_1 = "SmartSelect_Tutorial_1";
    }
}
