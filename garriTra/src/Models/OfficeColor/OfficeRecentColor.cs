using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Models.OfficeColor {
    /// <summary>
    /// 最近使用的颜色
    /// </summary>
    [DataContract]
    public class OfficeRecentColor : OfficeRgbColor {
        /// <inheritdoc />
        [JsonConstructor]
        public OfficeRecentColor(int rgb) : base(rgb, OfficeColorType.RecentColor) {
        }

        /// <inheritdoc />
        public OfficeRecentColor(System.Windows.Media.SolidColorBrush brush) : base(brush, OfficeColorType.RecentColor) {
        }
    }
}
