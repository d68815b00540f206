/*
 * Turns an integer nesting level into a left margin for indented items, and supports only the
 * forward direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace garriTra.Themes.Core.Controls.Converters
{
    internal class LevelToIndentConverter : IValueConverter
    {
        private double leftOffset;
        private double rightOffset;

        public double IndentStep { get; set; }

        public double GetLeftOffset()
        {
            return leftOffset;
        }

        public void SetLeftOffset(double value)
        {
            leftOffset = value;
        }

        public double GetRightOffset()
        {
            return rightOffset;
        }

        public void SetRightOffset(double value)
        {
            rightOffset = value;
        }

        public LevelToIndentConverter()
        {
            // The left offset starts at -6, so level zero is pulled left; the right offset stays
            // at zero until it is set.
            leftOffset = -6;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The left margin is the level times IndentStep plus the left offset: level 2 with
            // IndentStep 10 gives 2*10-6 = 14; the value must be a boxed int.
            return new Thickness((int) value*IndentStep + GetLeftOffset(), 0, GetRightOffset(), 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
