/*
 * Holds a colour both as a packed RGB integer and as a display brush, deriving one from the other
 * in each constructor. Subclasses pass in only their OfficeColorType. Rgb is the serialized
 * member, and both ApplyTo overloads write it straight into a PowerPoint or Office colour format.
 */
using System.Runtime.Serialization;
using System.Windows.Media;
using ColorSpaces.Converters;

namespace garriTra.Models.OfficeColor {
    /// <summary>
    /// Rgb颜色
    /// </summary>
    [DataContract]
    public abstract class OfficeRgbColor : OfficeColor {
        /// <summary>
        /// 16进制颜色
        /// </summary>
        private readonly int _rgb;

        /// <inheritdoc />
        protected OfficeRgbColor(int rgb, OfficeColorType type) : this(type) {
            // The integer is kept as given and Brush is built from it, so both views describe one
            // colour.
            _rgb = rgb;
            Brush = rgb.ToRgb().CreateFrozenBrush();
        }

        /// <inheritdoc />
        protected OfficeRgbColor(SolidColorBrush brush, OfficeColorType type) : this(type) {
            // Here the brush is the source and is stored as the same object passed in, and the
            // integer is derived from its colour.
            Brush = brush;
            _rgb = brush.Color.ToRgb().ToLong();
        }

        /// <inheritdoc />
        protected OfficeRgbColor(OfficeColorType type) : base(type) {
        }

        /// <summary>
        /// 16进制Rgb颜色
        /// </summary>
        [DataMember]
        public int Rgb => _rgb;

        /// <inheritdoc />
        public override void ApplyTo(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat) {
            colorFormat.RGB = Rgb;
        }

        /// <inheritdoc />
        public override void ApplyTo(Microsoft.Office.Core.ColorFormat colorFormat) {
            colorFormat.RGB = Rgb;
        }
    }
}
