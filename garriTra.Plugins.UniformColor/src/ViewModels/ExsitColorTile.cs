/*
 * View model that pairs an OfficeStandardColor with an optional ThemeColorTile meant to replace
 * it, and keeps a list of color format objects of any type.
 */
namespace garriTra.Plugins.UniformColor.ViewModels
{
    using System.Collections.Generic;
    using garriTra.Models.OfficeColor;

    public class ExsitColorTile : ColorTile
    {
        private OfficeStandardColor officeStandardColor;
        private ThemeColorTile replaceThemeColorTile;
        private List<object> colorFormats;

        public ThemeColorTile ReplaceThemeColorTile { get => replaceThemeColorTile; set => Set(() => ReplaceThemeColorTile, ref replaceThemeColorTile, value); }
        public OfficeStandardColor OfficeStandardColor { get => officeStandardColor; set => Set(() => OfficeStandardColor, ref officeStandardColor, value); }
        /// <summary>
        /// Unlike the other properties, assigning a new list here raises no change notification,
        /// and the constructor starts it empty rather than null.
        /// </summary>
        public List<object> ColorFormats { get => colorFormats; set => colorFormats = value; }

        public ExsitColorTile()
        {
            this.ColorFormats = new List<object>();
        }
    }
}
