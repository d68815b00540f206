/*
 * Wraps a WPF font family with a display name chosen for a given culture, falling back to the
 * family's source string, and treats two instances as equal when their font families are equal.
 */
using GalaSoft.MvvmLight;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace garriTra.Plugins.UniformFont.Models
{
    /// <summary>
    /// 本地化字体名称
    /// </summary>
    public partial class LocalizedFontFamily : ViewModelBase
    {
        public LocalizedFontFamily(FontFamily fontFamily, CultureInfo cultureInfo)
        {

            FontFamily = LocalizationFontFamily(fontFamily, cultureInfo);
            // Takes the first family name whose IETF tag starts with the culture's two-letter
            // code, so "zh" matches "zh-CN"; if none match, this is null and the next line falls
            // back to Source.
            var localizationName = fontFamily.FamilyNames.Where(pair => pair.Key.IetfLanguageTag.StartsWith(cultureInfo.TwoLetterISOLanguageName)).Select(pair => pair.Value).FirstOrDefault();
            Name = localizationName ?? fontFamily.Source;
            Source = fontFamily.Source;
        }
        /// <summary>
        /// 字体名称
        /// </summary>
        public string Name { get; private set; }
        public FontFamily FontFamily { get; private set; }
        public string Source { get; private set; }
        #region MyRegion
        /// <summary>
        /// Equality ignores Name and Source, so the same font wrapped under two different cultures
        /// counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var font = obj as LocalizedFontFamily;
            if (font == null)
            {
                return false;
            }

            return FontFamily.Equals(font.FontFamily);
        }

        protected bool Equals(LocalizedFontFamily other)
        {
            return Equals(FontFamily, other.FontFamily);
        }


        /// <summary>
        /// Hashes only the field that Equals compares, which keeps hash lookups consistent with
        /// equality; a null FontFamily hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return FontFamily?.GetHashCode() ?? 0;
        }
#endregion MyRegion
    }
}
