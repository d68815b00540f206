/*
 * Gathers the string key constants of the join-images plugin, and each constant's value is spelled
 * exactly like its identifier. The class has no instance state or methods, so callers read the
 * constants directly by name. The keys are listed in alphabetical order.
 */
namespace garriTra.Plugins.JoinImages.Properties
{
    /// <summary>
    /// Because these are const fields, the C# compiler copies each value into every assembly that
    /// reads it, so a changed value only reaches those callers after they are recompiled.
    /// </summary>
    public class ResourcesKeys
    {
        /// <summary>
        /// Keys with the JoinImages_ prefix run in alphabetical order here, so adding a new one at
        /// its sorted place keeps the identifier-equals-value pattern easy to check.
        /// </summary>
        public const string JoinImages_Background = "JoinImages_Background";
        public const string JoinImages_Count = "JoinImages_Count";
        public const string JoinImages_DefaultWatermark = "JoinImages_DefaultWatermark";
        public const string JoinImages_ErrorMessage = "JoinImages_ErrorMessage";
        public const string JoinImages_FillWithBlankPage = "JoinImages_FillWithBlankPage";
        public const string JoinImages_HorizontalCountHeader = "JoinImages_HorizontalCountHeader";
        public const string JoinImages_ImageWidthHeader = "JoinImages_ImageWidthHeader";
        public const string JoinImages_IncludeFooterPage = "JoinImages_IncludeFooterPage";
        public const string JoinImages_IncludeHeaderPage = "JoinImages_IncludeHeaderPage";
        public const string JoinImages_IncludeWatermark = "JoinImages_IncludeWatermark";
        public const string JoinImages_InnerMarginHeader = "JoinImages_InnerMarginHeader";
        public const string JoinImages_OuterMarginHeader = "JoinImages_OuterMarginHeader";
        public const string JoinImages_Preview = "JoinImages_Preview";
        public const string JoinImages_SaveFilter = "JoinImages_SaveFilter";
        public const string JoinImages_Spin = "JoinImages_Spin";
        public const string JoinImages_TargetSize = "JoinImages_TargetSize";
        /// <summary>
        /// Fourteen keys from here through JoinImages_WatermarkSize share the JoinImages_Watermark
        /// prefix.
        /// </summary>
        public const string JoinImages_WatermarkAddImage = "JoinImages_WatermarkAddImage";
        public const string JoinImages_WatermarkBackground = "JoinImages_WatermarkBackground";
        public const string JoinImages_WatermarkBorderColor = "JoinImages_WatermarkBorderColor";
        public const string JoinImages_WatermarkContent = "JoinImages_WatermarkContent";
        public const string JoinImages_WatermarkFont = "JoinImages_WatermarkFont";
        public const string JoinImages_WatermarkFontColor = "JoinImages_WatermarkFontColor";
        public const string JoinImages_WatermarkFontSize = "JoinImages_WatermarkFontSize";
        public const string JoinImages_WatermarkImage = "JoinImages_WatermarkImage";
        public const string JoinImages_WatermarkImageFilter = "JoinImages_WatermarkImageFilter";
        public const string JoinImages_WatermarkKind = "JoinImages_WatermarkKind";
        public const string JoinImages_WatermarkMargin = "JoinImages_WatermarkMargin";
        public const string JoinImages_WatermarkOpacity = "JoinImages_WatermarkOpacity";
        public const string JoinImages_WatermarkRotation = "JoinImages_WatermarkRotation";
        public const string JoinImages_WatermarkSize = "JoinImages_WatermarkSize";
        /// <summary>
        /// Shares its RibbonButtonJoinImages_ prefix with the single key in ResourcesExKeys, which
        /// ends in Image rather than Label.
        /// </summary>
        public const string RibbonButtonJoinImages_Label = "RibbonButtonJoinImages_Label";
        /// <summary>
        /// The four WatermarkSettingKind_ keys each end in one kind name: Image, None, Pattern and
        /// Text.
        /// </summary>
        public const string WatermarkSettingKind_Image = "WatermarkSettingKind_Image";
        public const string WatermarkSettingKind_None = "WatermarkSettingKind_None";
        public const string WatermarkSettingKind_Pattern = "WatermarkSettingKind_Pattern";
        public const string WatermarkSettingKind_Text = "WatermarkSettingKind_Text";
    }
}
