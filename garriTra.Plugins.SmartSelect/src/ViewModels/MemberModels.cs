/*
 * Defines selection criteria that test whether a PowerPoint shape shares one style attribute with
 * a reference shape. InitializeShape reads the attribute from the reference shape into
 * CurrentValue, and IsNeedToSelect later reads the same attribute from each candidate and compares
 * the two. Each of the three comparison bases passes every shape while its criterion is unchecked.
 * When either side lacks the attribute (null), a shape matches only if both sides are null.
 * Numbers are compared by absolute difference, enum codes by equality, and colours by a CIE 1976
 * comparison against Tolerance.
 */
using System;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Newtonsoft.Json;
using garriTra.Helpers;
using garriTra.Models.ColorSpaces;
using garriTra.Models.ColorSpaces.Comparisons;

namespace garriTra.Plugins.SmartSelect.ViewModels
{
    /// <summary>
    /// The attribute a criterion compares; each concrete class returns exactly one member through
    /// its SmartShapeStyle property.
    /// </summary>
    [DataContract]
    public enum SmartShapeStyle
    {
        AutoShapeType,
        FillType,
        FillForeColor,
        LineColor,
        LineWeight,
        Opacity,
        TextColor,
    }

    /// <summary>
    /// A non-generic view of SmartShape&lt;T&gt;, so criteria with different value types can share
    /// one collection, as UserSettings does.
    /// </summary>
    public interface ISmartShape
    {
        bool HasSlider { get; }
        bool IsChecked { get; set; }
        double MaximumValue { get; }
        double MinimumValue { get; }
        SmartShapeStyle SmartShapeStyle { get; }
        double Tolerance { get; set; }
        double ToleranceInterval { get; }
        string ToleranceStringFormat { get; }

        void InitializeShape(Shape shape);
        bool IsNeedToSelect(Shape shape);
    }

    [DataContract]
    public abstract class SmartShape<T> : ViewModelBase, ISmartShape
    {
        private bool _isChecked;
        private double _tolerance;
        /// <summary>
        /// The reference value captured by InitializeShape; null means the reference shape lacked
        /// the attribute.
        /// </summary>
        private T _currentValue;
        private bool _hasSlider;
        private double _minimumValue;
        private double _maximumValue;
        private string _toleranceStringFormat;
        private double _toleranceInterval;

        [DataMember]
        public abstract SmartShapeStyle SmartShapeStyle { get; }
        public abstract bool IsNeedToSelect(Shape shape);
        /// <summary>
        /// Implementations return null when the shape lacks the attribute, such as a hidden line or
        /// fill.
        /// </summary>
        public abstract T GetValue(Shape shape);

        [DataMember]
        public T CurrentValue
        {
            get { return _currentValue; }
            // Unlike IsChecked and Tolerance, this setter raises no change notification.
            set { _currentValue = value; }
        }

        [DataMember]
        public bool HasSlider
        {
            get { return _hasSlider; }
            // This and the other internal setters are assigned only in the constructors of the
            // derived classes.
            internal set { _hasSlider = value; }
        }

        [DataMember]
        public bool IsChecked
        {
            get { return _isChecked; }
            // MvvmLight's Set stores the value and raises PropertyChanged only when it differs
            // from the old one.
            set { Set(() => IsChecked, ref _isChecked, value); }
        }

        [DataMember]
        public double MinimumValue
        {
            get { return _minimumValue; }
            internal set { _minimumValue = value; }
        }

        [DataMember]
        public double MaximumValue
        {
            get { return _maximumValue; }
            internal set { _maximumValue = value; }
        }

        [DataMember]
        public double Tolerance
        {
            get { return _tolerance; }
            // The unit depends on the subclass: points for line weight, percentage points for
            // opacity, and the colour-difference scale for colours.
            set { Set(() => Tolerance, ref _tolerance, value); }
        }
    
        [DataMember]
        public string ToleranceStringFormat
        {
            get { return _toleranceStringFormat; }
            // The leading {} escapes the format string so that WPF XAML does not read it as a
            // markup extension.
            internal set { _toleranceStringFormat = value; }
        }

        [DataMember]
        public double ToleranceInterval
        {
            get { return _toleranceInterval; }
            internal set { _toleranceInterval = value; }
        }

        public void InitializeShape(Shape shape)
        {
            // Must run before IsNeedToSelect; calling it again replaces the reference value.
            CurrentValue = GetValue(shape);
        }
    }

    public class SmartShapeWithLineWeight : SmartShapeWithDoubleValue
    {
        public SmartShapeWithLineWeight()
        {
            // A 5-point tolerance means that with a 2 pt reference, visible lines from 0 to 7 pt
            // match, both ends inclusive.
            Tolerance = 5;
            ToleranceStringFormat = "{}{0} pt";
            ToleranceInterval = 0.1;
        }

        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.LineWeight; }
        }

        public override double? GetValue(Shape shape)
        {
            // A hidden line yields null, so it matches only when the reference line is also
            // hidden.
            return shape.Line.Visible == MsoTriState.msoTrue ? (double)shape.Line.Weight : (double?)null;
        }
    }

    public class SmartShapeWithOpacity : SmartShapeWithDoubleValue
    {
        public SmartShapeWithOpacity()
        {
            Tolerance = 5;
            ToleranceStringFormat = "{}{0} %";
            ToleranceInterval = 0.1;
        }

        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.Opacity; }
        }

        public override double? GetValue(Shape shape)
        {
            // Transparency is scaled by 100 to fit the 0–100 slider: for example, 0.25 becomes 25,
            // and with a tolerance of 5, values from 20 to 30 match.
            return shape.Fill.Visible == MsoTriState.msoTrue ? (double)(shape.Fill.Transparency * 100f) : (double?)null;
        }
    }

    public class SmartShapeWithTextColor : SmartShapeWithRgbValue
    {
        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.TextColor; }
        }

        public override IColorSpace GetValue(Shape shape)
        {
            // Null when the shape has no text frame or the frame is empty; otherwise the colour is
            // read from the font of the whole text range.
            return shape.HasTextFrame == MsoTriState.msoTrue && shape.TextFrame.HasText == MsoTriState.msoTrue
                ? new ColorSpaceLong(shape.TextFrame.TextRange.Font.Color.RGB)
                : null;
        }
    }

    public class SmartShapeWithFillForeColor : SmartShapeWithRgbValue
    {
        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.FillForeColor; }
        }

        public override IColorSpace GetValue(Shape shape)
        {
            // Only visible solid fills give a colour; other fill types yield null, like hidden
            // fills.
            return shape.Fill.Visible == MsoTriState.msoTrue && shape.Fill.Type == MsoFillType.msoFillSolid
                ? new ColorSpaceLong(shape.Fill.ForeColor.RGB)
                : null;
        }
    }

    public class SmartShapeWithLineColor : SmartShapeWithRgbValue
    {
        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.LineColor; }
        }

        public override IColorSpace GetValue(Shape shape)
        {
            return shape.Line.Visible == MsoTriState.msoTrue
                ? new ColorSpaceLong(shape.Line.ForeColor.RGB)
                : null;
        }
    }

    public abstract class SmartShapeWithRgbValue : SmartShape<IColorSpace>
    {
        internal SmartShapeWithRgbValue()
        {
            HasSlider = true;
            MinimumValue = 0;
            MaximumValue = 100;
            // The tolerance is compared with the colour comparison result, on a slider range of 0
            // to 100.
            Tolerance = 10;
            ToleranceStringFormat = "{}{0} %";
            ToleranceInterval = 0.1;
        }

        public override bool IsNeedToSelect(Shape shape)
        {
            if (!IsChecked)
                return true;
            var value = GetValue(shape);
            if (CurrentValue != null && value != null)
                return CurrentValue.Compare(value, new Cie1976Comparison()) <= Tolerance;
            // Reached when at least one side is null: both null means neither shape has the
            // attribute and counts as a match, while exactly one null does not.
            return value == null && CurrentValue == null;
        }
    }

    public class SmartShapeWithAutoShapeType : SmartShapeWithEnumValue
    {
        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.AutoShapeType; }
        }

        public override int? GetValue(Shape shape)
        {
            // Pictures, groups and other non-autoshapes yield null, so they match only a reference
            // that is also not an autoshape.
            return shape.Type != MsoShapeType.msoAutoShape ? (int?)null : (int)shape.AutoShapeType;
        }
    }

    public class SmartShapeWithFillType : SmartShapeWithEnumValue
    {
        public override SmartShapeStyle SmartShapeStyle
        {
            get { return SmartShapeStyle.FillType; }
        }

        public override int? GetValue(Shape shape)
        {
            // The fill type is stored as its integer code for the equality test; a hidden fill
            // yields null.
            return shape.Fill.Visible == MsoTriState.msoTrue ? (int)shape.Fill.Type : (int?)null;
        }
    }

    public abstract class SmartShapeWithEnumValue : SmartShape<int?>
    {
        internal SmartShapeWithEnumValue()
        {
            // Enum codes have no range to choose from, so no tolerance slider is offered.
            HasSlider = false;
        }

        public override bool IsNeedToSelect(Shape shape)
        {
            if (!IsChecked)
                return true;
            var value = GetValue(shape);
            if (CurrentValue != null && value != null)
                return CurrentValue.Value == value.Value;
            return value == null && CurrentValue == null;
        }
    }

    public abstract class SmartShapeWithDoubleValue : SmartShape<double?>
    {
        internal SmartShapeWithDoubleValue()
        {
            HasSlider = true;
            MinimumValue = 0;
            MaximumValue = 100;
        }

        public override bool IsNeedToSelect(Shape shape)
        {
            if (!IsChecked)
                return true;
            var value = GetValue(shape);
            if (CurrentValue != null && value != null)
                return Math.Abs(value.Value - CurrentValue.Value) <= Tolerance;
            return value == null && CurrentValue == null;
        }
    }

}
