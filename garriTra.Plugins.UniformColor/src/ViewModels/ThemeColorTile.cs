/*
 * View model that wraps an OfficeThemeColor and the ExsitColorTile entries grouped under it.
 */
namespace garriTra.Plugins.UniformColor.ViewModels
{
    using System.Collections.Generic;
    using garriTra.Models.OfficeColor;

    public class ThemeColorTile : ColorTile
    {
        private OfficeThemeColor officeThemeColor;
        private List<ExsitColorTile> existColorTiles;

        /// <summary>
        /// Assigning a new list raises no change notification; the constructor starts it empty, so
        /// Clear works unless null is assigned later.
        /// </summary>
        public List<ExsitColorTile> ExistColorTiles { get => existColorTiles; set => existColorTiles = value; }
        public OfficeThemeColor OfficeThemeColor { get => officeThemeColor; set => Set(() => OfficeThemeColor, ref officeThemeColor, value); }

        public ThemeColorTile()
        {
            this.ExistColorTiles = new List<ExsitColorTile>();
        }

        /// <summary>
        /// Empties the grouped tiles in place and keeps the same list instance.
        /// </summary>
        public void Clear()
        {
            this.ExistColorTiles.Clear();
        }
    }
}
