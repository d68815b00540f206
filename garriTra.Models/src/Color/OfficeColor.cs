/*
 * Describes a colour that can be written into an Office colour format, either as a theme slot or
 * as a plain RGB value, with change notification from ViewModelBase. Both UpdateOfficeColorFormat
 * overloads pass their PowerPoint or Office Core ColorFormat to the subclass's UpdateOfficeColor
 * as a dynamic object. Equality and hashing branch on Type: theme colours compare by slot,
 * brightness and tint, and recent colours compare by brush colour.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Models.Color
{
    /// <summary>
    /// Office中的颜色
    /// </summary>
    [DataContract]
    public abstract class OfficeColor : ViewModelBase, ICloneable
    {
        private SolidColorBrush _brush;
        private bool _isMainColor;
        private OfficeColorType _type;

        /// <summary>
        /// 图形颜色
        /// </summary>
        [DataMember]
        public SolidColorBrush Brush
        {
            get { return _brush; }
            set { Set(() => Brush, ref _brush, value); }
        }

        [DataMember]
        public OfficeColorType Type
        {
            get { return _type; }
            set { Set(() => Type, ref _type, value); }
        }

        /// <summary>
        /// Not marked DataMember, so it is not serialized along with Brush and Type.
        /// </summary>
        public bool IsMainColor
        {
            get { return _isMainColor; }
            set { Set(() => IsMainColor, ref _isMainColor, value); }
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the clone and the original share the same SolidColorBrush
        /// instance.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #region 相等性判断

        /// <summary>
        /// Both objects must have exactly the same runtime type, so an OfficeThemeColor never
        /// equals an OfficeRecentColor.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((OfficeColor)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Theme equality ignores the brush, so a theme colour's hash uses its type only.
                if (_type == OfficeColorType.ThemeColor)
                {
                    return (int)_type;
                }
                // unchecked lets the multiply by 397 wrap around instead of throwing; a recent
                // colour with no brush hashes to 0 ^ 1 = 1.
                return ((_brush != null ? _brush.Color.GetHashCode() : 0) * 397) ^ (int)_type;
            }
        }

        public void UpdateOfficeColorFormat(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat)
        {
            UpdateOfficeColor(colorFormat);
        }

        public void UpdateOfficeColorFormat(Microsoft.Office.Core.ColorFormat colorFormat)
        {
            UpdateOfficeColor(colorFormat);
        }

        /// <summary>
        /// Takes either ColorFormat variant as dynamic so that subclasses can set members by late
        /// binding; the interface types declare only RGB.
        /// </summary>
        protected abstract void UpdateOfficeColor(dynamic colorFormat);

        /// <summary>
        /// IsMainColor never affects the result, and Brush does not count for theme colours; any
        /// Type value other than the two handled cases compares unequal.
        /// </summary>
        protected bool Equals(OfficeColor other)
        {
            if (_type != other._type)
            {
                return false;
            }

            switch (_type)
            {
                case OfficeColorType.ThemeColor:
                    var themeColor = other as OfficeThemeColor;
                    var color = this as OfficeThemeColor;
                    return color != null && themeColor != null 
                        && themeColor.ObjectThemeColor == color.ObjectThemeColor
                        && Equals(themeColor.Brightness, color.Brightness)
                        && Equals(themeColor.TintAndShade, color.TintAndShade);
                        

                case OfficeColorType.RecentColor:
                    return Equals(_brush.Color, other._brush.Color);
            }

            return false;
        }

        /// <summary>
        /// static object.Equals(object, object) returns true for two nulls and false for one null;
        /// otherwise it calls the overridden Equals(object).
        /// </summary>
        public static bool operator ==(OfficeColor left, OfficeColor right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(OfficeColor left, OfficeColor right)
        {
            return !Equals(left, right);
        }

        #endregion 相等性判断
    }

    public enum OfficeColorType
    {
        ThemeColor = 0,
        RecentColor = 1
    }
}
