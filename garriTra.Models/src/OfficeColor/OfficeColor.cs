using System;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Media;
using garriTra.Models.ColorSpaces;
using GalaSoft.MvvmLight;

namespace garriTra.Models.OfficeColor
{
    /// <summary>
    /// <para xml:lang="zh-cn">PowerPoint 和 Word 颜色抽象类</para>
    /// <para xml:lang="en">The abstraction class for PowerPoint and Word color</para>
    /// </summary>
    [DataContract]
    [KnownType(typeof(OfficeThemeColor))]
    [KnownType(typeof(OfficeStandardColor))]
    public abstract class OfficeColor : ViewModelBase, ICloneable
    {
        private SolidColorBrush _brush;
        [DataMember]
        public SolidColorBrush Brush
        {
            get { return _brush; }
            set { Set(ref _brush, value); }
        }

        private OfficeColorType _type;
        [DataMember]
        public OfficeColorType Type
        {
            get { return _type; }
            set { Set(ref _type, value); }
        }


        /// <summary>
        /// Not a DataMember, so this flag is lost when the colour is serialized or cloned through
        /// JSON.
        /// </summary>
        private bool _isMainColor;
        public bool IsMainColor
        {
            get { return _isMainColor; }
            set { Set(ref _isMainColor, value); }
        }


        /// <summary>
        /// <para xml:lang="zh-cn">克隆本对象</para>
        /// <para xml:lang="en">Clone this instance</para>
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Clone() => MemberwiseClone();


        /// <summary>
        /// <para xml:lang="zh-cn">转换为 RGB Long 整数</para>
        /// <para xml:lang="en">Converts to the RGB Long value</para>
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int ToRgbLong()
        {
            return (int)new ColorSpaceBrush(Brush).To<ColorSpaceLong>().Value;
        }


        /// <summary>
        /// <para xml:lang="zh-cn">转换为 Hex 字符串</para>
        /// <para xml:lang="en">Converts to the Hex string</para>
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string ToHexString()
        {
            return new ColorSpaceBrush(Brush).To<ColorSpaceHex>().Value;
        }


        /// <summary>
        /// <para xml:lang="zh-cn">是否两个颜色对象相等</para>
        /// <para xml:lang="en">Whether the two color objects are equal</para>
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact runtime type must match, so a derived instance never equals a base or sibling
            // instance even with the same colour.
            if (obj.GetType() != GetType()) return false;
            return Equals((OfficeColor) obj);
        }

        /// <summary>
        /// <para xml:lang="zh-cn">获取哈希码</para>
        /// <para xml:lang="en">Gets hash code</para>
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            unchecked
            {
                // Theme colours are equal by slot, brightness and tint whatever their brushes, so
                // their hash leaves the brush out.
                if (Type == OfficeColorType.ThemeColor) return (int)Type;
                return ((_brush?.Color.GetHashCode() ?? 0) * 397) ^ (int)Type;
            }
        }


        /// <summary>
        /// <para xml:lang="zh-cn">更新 PPT 的颜色对象</para>
        /// <para xml:lang="en">Update the color format of PPT</para>
        /// </summary>
        /// <param name="colorFormat"></param>
        protected abstract void UpdateOfficeColor(object colorFormat);
        /// <summary>
        /// Both overloads pass the format as object; the derived class must handle either
        /// PowerPoint or Office Core ColorFormat.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateOfficeColorFormat(Microsoft.Office.Interop.PowerPoint.ColorFormat colorFormat)
        {
            UpdateOfficeColor(colorFormat);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void UpdateOfficeColorFormat(Microsoft.Office.Core.ColorFormat colorFormat)
        {
            UpdateOfficeColor(colorFormat);
        }

        /// <summary>
        /// <para xml:lang="zh-cn">判断颜色是否相同</para>
        /// <para xml:lang="en">Determines whether the colors are equal</para>
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected bool Equals(OfficeColor other)
        {
            // Different types are never equal, which also keeps Equals consistent with GetHashCode
            // mixing in Type.
            if (Type != other.Type) return false;

            switch (Type)
            {
                case OfficeColorType.Theme:
                    var themeColor = other as OfficeThemeColor;
                    var themeColor2 = this as OfficeThemeColor;

                    // Theme colours compare by theme slot, brightness and tint rather than by
                    // brush, so two theme colours with the same rendered brush can still differ.
                    return themeColor2 != null && themeColor != null &&
                           themeColor.ObjectThemeColor == themeColor2.ObjectThemeColor &&
                           Equals(themeColor.Brightness, themeColor2.Brightness) &&
                           Equals(themeColor.TintAndShade, themeColor2.TintAndShade);

                default:
                    // Non-theme colours compare by brush colour only; a null brush on either side
                    // throws here.
                    return Type == other.Type && Equals(_brush.Color, other._brush.Color);
            }
        }

        /// <summary>
        /// <para xml:lang="zh-cn">判断颜色是否相同</para>
        /// <para xml:lang="en">Determines whether the colors are equal</para>
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(OfficeColor left, OfficeColor right) => Equals(left, right);


        /// <summary>
        /// <para xml:lang="zh-cn">判断颜色是否不相同</para>
        /// <para xml:lang="en">Determines whether the colors are not equal</para>
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(OfficeColor left, OfficeColor right) => !Equals(left, right);
    }
}
