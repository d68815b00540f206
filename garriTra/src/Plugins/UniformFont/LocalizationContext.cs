using System.Resources;

namespace garriTra.Plugins.UniformFont
{
    /// <summary>
    /// 统一字体插件的字符串, 取自同名字符串表 (LocalizationContext.resx).
    /// </summary>
    public static class LocalizationContext
    {
        private static readonly ResourceManager ResourceManager =
            new ResourceManager("garriTra.Plugins.UniformFont.LocalizationContext", typeof(LocalizationContext).Assembly);

        public static string RibbonButtonUniformFont_Label => ResourceManager.GetString(nameof(RibbonButtonUniformFont_Label));

        public static string UniformFontViewModel_Apply => ResourceManager.GetString(nameof(UniformFontViewModel_Apply));

        public static string UniformFontViewModel_CopyFileName => ResourceManager.GetString(nameof(UniformFontViewModel_CopyFileName));

        public static string UniformFontViewModel_EastAsianFont => ResourceManager.GetString(nameof(UniformFontViewModel_EastAsianFont));

        public static string UniformFontViewModel_EastAsianFontIsNull => ResourceManager.GetString(nameof(UniformFontViewModel_EastAsianFontIsNull));

        public static string UniformFontViewModel_LatinFont => ResourceManager.GetString(nameof(UniformFontViewModel_LatinFont));

        public static string UniformFontViewModel_LatinFontIsNull => ResourceManager.GetString(nameof(UniformFontViewModel_LatinFontIsNull));

        public static string UniformFontViewModel_LoadFonts => ResourceManager.GetString(nameof(UniformFontViewModel_LoadFonts));

        public static string UniformFontViewModel_NotForceFile => ResourceManager.GetString(nameof(UniformFontViewModel_NotForceFile));

        public static string UniformFontViewModel_Processing => ResourceManager.GetString(nameof(UniformFontViewModel_Processing));
    }
}
