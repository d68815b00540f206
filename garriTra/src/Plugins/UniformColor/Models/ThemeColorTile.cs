/*
 * Wraps one Office theme color as a tile, fixes its kind from the color's numeric value, and keeps
 * a list of ExistColorTile entries tied to it.
 */
using System.Collections.Generic;
using garriTra.Models.OfficeColor;

namespace garriTra.Plugins.UniformColor.Models
{
    /// <summary>
    /// 主题色处理类
    /// </summary>
    public class ThemeColorTile : ColorTile
    {
        private OfficeThemeColor _officeThemeColor;
        private readonly List<ExistColorTile> _existColorTiles;

        /// <summary>
        /// 初始化主题色对应相对于的color
        /// </summary>
        public ThemeColorTile(OfficeThemeColor officeThemeColor)
        {
            _officeThemeColor = officeThemeColor;
            // Values below 5 give Base, 5 to 10 give Accent, and 11 or more give Hyperlink, so 7
            // becomes Accent. Kind is set only here, so replacing OfficeThemeColor later leaves it
            // unchanged.
            if ((int)officeThemeColor.ObjectThemeColor < 5) Kind = OfficeThemeKind.Base;
            else if ((int)officeThemeColor.ObjectThemeColor < 11) Kind = OfficeThemeKind.Accent;
            else Kind = OfficeThemeKind.Hyperlink;
            _existColorTiles = new List<ExistColorTile>();
        }

        public OfficeThemeKind Kind { get; }

        public OfficeThemeColor OfficeThemeColor
        {
            get => _officeThemeColor;
            set => SetProperty(ref _officeThemeColor, value);
        }

        public List<ExistColorTile> ExistColorTiles => _existColorTiles;
    }
}
