/*
 * Models a colour that each subclass writes into either PowerPoint's or Office Core's ColorFormat
 * through ApplyTo. The colour is held as a WPF brush whose changes raise property notifications,
 * plus a fixed type marking it as a theme, recent or standard colour. Read-only views derive
 * Office's RGB integer, an ARGB integer and a hex string from that brush. Equality and hashing
 * compare theme colours by their theme settings and other colours by type plus brush colour.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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

        /// <summary>
        /// Type-based colours start with a transparent brush until one is assigned.
        /// </summary>
        protected OfficeColor(OfficeColorType type)
        {
            _type = type;
            _brush = Brushes.Transparent;
        }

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
            // SetProperty raises PropertyChanged for Brush only when the new value differs from
            // the stored one.
            set => SetProperty(ref _brush, value, nameof(Brush));
        }

        /// <summary>
        /// The brush, under the name the colour selector reads.
        /// </summary>
        public SolidColorBrush Color => Brush;

        /// <summary>
        /// The colour as Office's RGB integer: red in the low byte, blue in the high byte.
        /// </summary>
        public int RGB => Brush.Color.R | (Brush.Color.G << 8) | (Brush.Color.B << 16);

        /// <summary>
        /// The localized name of the colour's type, which the colour selector groups by.
        /// </summary>
        public string GroupName => Type switch
        {
            OfficeColorType.ThemeColor => Themes.Extensions.Properties.Resources.OfficeColorType_ThemeColor,
            OfficeColorType.RecentColor => Themes.Extensions.Properties.Resources.OfficeColorType_RecentColor,
            _ => Themes.Extensions.Properties.Resources.OfficeColorType_StandardColor
        };

        /// <summary>
        /// Delegates to the helper, which reads the presentation's recent colours.
        /// </summary>
        public static IEnumerable<OfficeColor> GetRecentColor(Microsoft.Office.Interop.PowerPoint.Presentation presentation)
            => Helpers.OfficeColorHelper.GetRecentColors(presentation);

        /// <summary>
        /// A shallow copy, so the clone shares the same brush object as the original.
        /// </summary>
        public object Clone() => MemberwiseClone();
        
        /// <summary>
        /// Requires the exact same runtime type, so a subclass instance never equals a base or
        /// sibling instance; the typed overload below compares the fields.
        /// </summary>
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
                // Theme colour equality ignores the brush, so the hash must ignore it too; hashing
                // only the type keeps equal theme colours in one bucket.
                if (Type == OfficeColorType.ThemeColor)
                {
                    return ((int) Type).GetHashCode();
                }

                // Other colours mix the type with the ARGB integer, matching the brush comparison
                // in the typed Equals.
                return ((int) Type).GetHashCode() * 397 ^ (int) ToRgbLong();
            }
        }

        protected bool Equals(OfficeColor other)
        {
            if ((int) Type != (int) other.Type)
            {
                return false;
            }

            // Theme colours compare by theme slot, brightness and tint alone, ignoring the brush.
            if (Type == OfficeColorType.ThemeColor && this is OfficeThemeColor self &&
                other is OfficeThemeColor o)
            {
                return self.ObjectThemeColor == o.ObjectThemeColor && Equals(self.Brightness, o.Brightness) &&
                       Equals(self.TintAndShade, o.TintAndShade);
            }

            // Non-theme colours match when their types match and the two Color values compare
            // equal, alpha included.
            return (int) Type == (int) other.Type &&
                   StructuralComparisons.StructuralEqualityComparer.Equals(Brush.Color,
                       other.Brush.Color);
        }

        /// <summary>
        /// For opaque red, "#FFFF0000" parses to 0xFFFF0000, which the unchecked cast turns into
        /// -65536.
        /// </summary>
        public int ToRgbLong()
        {
            // Color.ToString() gives "#AARRGGBB", so the value includes alpha in its high byte.
            return unchecked((int)uint.Parse(Brush.Color.ToString().TrimStart('#'), NumberStyles.HexNumber));
        }

        /// <summary>
        /// Opaque red gives "FFFF0000", with alpha first.
        /// </summary>
        public string ToHexString()
        {
            return Brush.Color.ToString().TrimStart('#');
        }
    }
}
