namespace garriTra.Plugins.PresentationRating.Properties
{
    public class ResourcesKeys
    {

        public const string PresentationRating_0_Description = "PresentationRating_0_Description";

        public const string PresentationRating_1_Description = "PresentationRating_1_Description";

        public const string PresentationRating_2_Description = "PresentationRating_2_Description";

        public const string PresentationRating_3_Description = "PresentationRating_3_Description";

        public const string PresentationRating_4_Description = "PresentationRating_4_Description";

        public const string PresentationRating_5_Description = "PresentationRating_5_Description";

        public const string PresentationRating_6_Description = "PresentationRating_6_Description";

        public const string PresentationRating_Color = "PresentationRating_Color";

        public const string PresentationRating_Color_InvalidDescription = "PresentationRating_Color_InvalidDescription";

        public const string PresentationRating_Diagnosing = "PresentationRating_Diagnosing";

        public const string PresentationRating_FinalConclusion = "PresentationRating_FinalConclusion";

        public const string PresentationRating_Font = "PresentationRating_Font";

        public const string PresentationRating_Font_InvalidDescription = "PresentationRating_Font_InvalidDescription";

        public const string PresentationRating_Guide = "PresentationRating_Guide";

        public const string PresentationRating_Guide_InvalidDescription = "PresentationRating_Guide_InvalidDescription";

        public const string PresentationRating_Image = "PresentationRating_Image";

        public const string PresentationRating_Image_InvalidDescription = "PresentationRating_Image_InvalidDescription";

        public const string PresentationRating_InitialConclusion = "PresentationRating_InitialConclusion";

        public const string PresentationRating_InitialTitle = "PresentationRating_InitialTitle";

        public const string PresentationRating_Layout = "PresentationRating_Layout";

        public const string PresentationRating_Layout_InvalidDescription = "PresentationRating_Layout_InvalidDescription";

        public const string PresentationRating_Optimize = "PresentationRating_Optimize";

        public const string PresentationRating_RatingConclusion = "PresentationRating_RatingConclusion";

        public const string PresentationRating_RatingTitle = "PresentationRating_RatingTitle";

        public const string PresentationRating_RestartRating = "PresentationRating_RestartRating";

        public const string PresentationRating_StartRating = "PresentationRating_StartRating";

        public const string PresentationRating_Theme = "PresentationRating_Theme";

        public const string PresentationRating_Theme_InvalidDescription = "PresentationRating_Theme_InvalidDescription";

        public const string RibbonButtonPresentationRating_Label = "RibbonButtonPresentationRating_Label";

    }
}
