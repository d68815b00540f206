/*
 * Wraps one packed RGB integer as a colour that writes itself into an Office ColorFormat's RGB
 * property. GenerateRecentColors turns a presentation's ExtraColors into instances through the int
 * constructor, so Rgb and Brush start out matching and IsMainColor is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Media;
using garriTra.Helpers.ColorHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ColorFormat = Microsoft.Office.Core.ColorFormat;

namespace garriTra.Models.Color
{
    /// <summary>
    /// 表示文档中的最近使用过的颜色
    /// </summary>
    [DataContract]
    public class OfficeRecentColor : OfficeColor
    {
        private int _rgb;

        public OfficeRecentColor()
        {
            Type = OfficeColorType.RecentColor;
        }

        public OfficeRecentColor(int rgb)
        {
            Type = OfficeColorType.RecentColor;
            Rgb = rgb;
            Brush = garriTra.Helpers.ColorHelper.Rgb.FromLong(rgb).ToBrush();
            IsMainColor = true;
        }

        /// <summary>
        /// Derives Rgb from the brush but leaves IsMainColor false.
        /// </summary>
        public OfficeRecentColor(SolidColorBrush brush)
        {
            Type = OfficeColorType.RecentColor;
            Brush = brush;
            Rgb = garriTra.Helpers.ColorHelper.Rgb.FromBrush(brush).ToLong();
        }

        /// <summary>
        /// 格式化为整数
        /// </summary>
        [DataMember]
        public int Rgb
        {
            get { return _rgb; }
            set { Set(() => Rgb, ref _rgb, value); }
        }

        protected override void UpdateOfficeColor(dynamic colorFormat)
        {
            // Only Rgb is written and Brush is ignored, so if the two properties are set
            // separately, Rgb is the value that reaches Office.
            colorFormat.RGB = Rgb;
        }

        public static IEnumerable<OfficeRecentColor> GenerateRecentColors(Presentation presentation)
        {
            var presentationExtraColors = presentation.ExtraColors;
            var enumerableExtraColors = presentationExtraColors.Cast<int>();
            // The query is deferred: ExtraColors is read, and new objects are created, each time
            // the result is enumerated.
            return from i in enumerableExtraColors select new OfficeRecentColor(i);
        }
    }
}
