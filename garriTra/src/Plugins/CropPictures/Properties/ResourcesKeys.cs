/*
 * Constant keys for this plugin's resource strings, each value identical to its field name so that
 * code and resources use the same text. They cover the crop panel's action labels, field headers,
 * empty-state and done texts, the preset kind names, and the ribbon button label.
 */
namespace garriTra.Plugins.CropPictures.Properties {
    public class ResourcesKeys {
        public const string CropPictures_Crop = "CropPictures_Crop";
        public const string CropPictures_DoneDetail = "CropPictures_DoneDetail";
        public const string CropPictures_EmptyContent = "CropPictures_EmptyContent";
        public const string CropPictures_EmptyFooter = "CropPictures_EmptyFooter";
        public const string CropPictures_HeightHeader = "CropPictures_HeightHeader";
        public const string CropPictures_PresetsHeader = "CropPictures_PresetsHeader";
        public const string CropPictures_Process = "CropPictures_Process";
        public const string CropPictures_SetLastShapeSize = "CropPictures_SetLastShapeSize";
        public const string CropPictures_UnitHeader = "CropPictures_UnitHeader";
        public const string CropPictures_WidthHeader = "CropPictures_WidthHeader";
        /// <summary>
        /// The preset kind keys share the PresetKind_ prefix followed by a preset name. The three
        /// ratio keys carry a double underscore before names that start with digits.
        /// </summary>
        public const string PresetKind_Custom = "PresetKind_Custom";
        public const string PresetKind_Last = "PresetKind_Last";
        public const string PresetKind__16x9 = "PresetKind__16x9";
        public const string PresetKind__1x1 = "PresetKind__1x1";
        public const string PresetKind__4x3 = "PresetKind__4x3";
        public const string RibbonButtonCropPictures_Label = "RibbonButtonCropPictures_Label";
    }
}
