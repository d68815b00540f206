using System;
using System.Collections;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows.Media;
using MvvmCross.ViewModels;

namespace garriTra.Models.OfficeColor
{
    [DataContract]
    public abstract class OfficeColor : MvxNotifyPropertyChanged, ICloneable
    {
        private SolidColorBrush _brush;
        private readonly OfficeColorType _type;

        public abstract void ApplyTo(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat);

        public abstract void ApplyTo(Microsoft.Office.Core.ColorFormat colorFormat);

        protected OfficeColor(OfficeColorType type)
        {
            _type = type;
            _brush = Brushes.Transparent;
        }

        /// <summary>
        /// This constructor leaves the type at its default value.
        /// </summary>
        protected OfficeColor(SolidColorBrush brush)
        {
            _brush = brush;
        }

        [DataMember]
        public OfficeColorType Type
        {
            get => _type;
        }

        [DataMember]
        public SolidColorBrush Brush
        {
            get => _brush;
            set => SetProperty(ref _brush, value, nameof(Brush));
        }

        /// <summary>
        /// Shallow copy: the clone shares the same brush instance.
        /// </summary>
        public object Clone() => MemberwiseClone();
        
        public override bool Equals(object? obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Exact runtime type must match, so a subclass never equals its base.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((OfficeColor) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Unchecked so that the multiply and the colour value can wrap instead of
                // throwing.
                return ((int) Type).GetHashCode() * 397 ^ (int) ToRgbLong();
            }
        }

        protected bool Equals(OfficeColor other)
        {
            if ((int) Type != (int) other.Type)
            {
                return false;
            }

            // Theme colours with equal flag and standard colours compare by theme name alone,
            // ignoring the brush.
            if (Type == OfficeColorType.OfficeThemeColor && this is OfficeThemeColor self &&
                other is OfficeThemeColor o &&
                self.ThemeFlag == o.ThemeFlag && StructuralComparisons.StructuralEqualityComparer.Equals(
                    o.StandardColors,
                    self.StandardColors))
            {
                return StructuralComparisons.StructuralEqualityComparer.Equals(o.ThemeColorName,
                    self.ThemeColorName);
            }

            // Otherwise equal type and brush colour decide equality.
            return (int) Type == (int) other.Type &&
                   StructuralComparisons.StructuralEqualityComparer.Equals(Brush.Color,
                       other.Brush.Color);
        }

        public int ToRgbLong()
        {
            // Color.ToString() gives "#AARRGGBB", so the parsed value includes alpha; opaque
            // colours overflow int and throw.
            return int.Parse(Brush.Color.ToString().TrimStart('#'), NumberStyles.HexNumber);
        }

        public string ToHexString()
        {
            return Brush.Color.ToString().TrimStart('#');
        }
    }
}
