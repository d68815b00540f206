/*
 * A WPF validation rule that rejects slide list text not matching SLIDE_RANGE_ARRAY_PATTERN and
 * reports the SlideRangeSelectorNotMatch resource message.
 */
using garriTra.Controls.Properties;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Globalization;

namespace garriTra.Controls.Controls
{
    public class SlideRangeArrayStringValidationRule:ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string rngArrayStr = value as string;
            // Null or non-string values pass, so an empty box is accepted and later yields no
            // slides.
            if (rngArrayStr != null && !Regex.IsMatch(rngArrayStr, Constants.SLIDE_RANGE_ARRAY_PATTERN))
            {
                return new ValidationResult(false, Resources.SlideRangeSelectorNotMatch);
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
    }
    
}
