/*
 * An OfficeRgbColor marked as a recent color: each constructor builds the base color, empty, from
 * an RGB integer or from a brush, and then sets Type to RecentColor.
 */
using System;
using System.Windows.Media;
using System.Runtime.Serialization;

namespace garriTra.Models.OfficeColor
{
    [DataContract]
    public class OfficeRecentColor : OfficeRgbColor
    {
        public OfficeRecentColor()
        {
            Type = OfficeColorType.RecentColor;
        }

        public OfficeRecentColor(int rgb) : base(rgb)
        {
            Type = OfficeColorType.RecentColor;
        }

        public OfficeRecentColor(SolidColorBrush brush) : base(brush)
        {
            Type = OfficeColorType.RecentColor;
        }
    }
}
