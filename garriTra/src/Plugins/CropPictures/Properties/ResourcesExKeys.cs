/*
 * String constants naming resource entries, each value equal to its own identifier.
 */
namespace garriTra.Plugins.CropPictures.Properties {
    public class ResourcesExKeys {
        public const string CropPictures_Tutorial_1 = "CropPictures_Tutorial_1";
        public const string RibbonButtonCropPictures_Image = "RibbonButtonCropPictures_Image";
    }
}
