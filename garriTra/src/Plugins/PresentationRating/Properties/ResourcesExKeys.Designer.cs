namespace garriTra.Plugins.PresentationRating.Properties
{
    public class ResourcesExKeys
    {

        public const string PresentationRating_Color_Icon = "PresentationRating_Color_Icon";

        public const string PresentationRating_Font_Icon = "PresentationRating_Font_Icon";

        public const string PresentationRating_Guide_Icon = "PresentationRating_Guide_Icon";

        public const string PresentationRating_Image_Icon = "PresentationRating_Image_Icon";

        public const string PresentationRating_Layout_Icon = "PresentationRating_Layout_Icon";

        public const string PresentationRating_Theme_Icon = "PresentationRating_Theme_Icon";

        public const string RibbonButtonPresentationRating_Image = "RibbonButtonPresentationRating_Image";

    }
}
