/*
 * A fixed RGB colour tagged as a standard colour, built from a serialized integer or a brush
 * through OfficeRgbColor.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Models.OfficeColor {
    [DataContract]
    public class OfficeStandardColor : OfficeRgbColor {
        /// <inheritdoc />
        [JsonConstructor]
        public OfficeStandardColor(int rgb) : base(rgb, OfficeColorType.StandardColor) {
        }

        /// <inheritdoc />
        public OfficeStandardColor(System.Windows.Media.SolidColorBrush brush) : base(brush, OfficeColorType.StandardColor) {
        }
    }
}
