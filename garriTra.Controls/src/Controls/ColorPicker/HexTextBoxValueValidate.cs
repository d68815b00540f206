/*
 * WPF binding validation for hex colour text. A null value fails, text without a leading '#' gets
 * one prepended, and the value is valid only if ColorConverter can parse it. Any parse exception
 * yields the same failure message.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Media;

namespace garriTra.Controls.Controls.ColorPicker
{
    /// <summary>
    /// 颜色HEX值文本框数据验证
    /// </summary>
    public class HexTextBoxValueValidate : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            try
            {
                if (value == null)
                {
                    return new ValidationResult(false,"请检查颜色格式正确性");
                }
                var content = value.ToString();
                // For example, "FF0000" is checked as "#FF0000", so the '#' is optional for users.
                if (!content.StartsWith("#"))
                {
                    content = string.Format("#{0}", content);
                }
                //尝试转换
                ColorConverter.ConvertFromString(content);

                return ValidationResult.ValidResult;
            }
            catch (Exception)
            {
                return new ValidationResult(false, "请检查颜色格式正确性");
            }
        }
    }
}
