/*
 * Defines two families of model types. The Parameters types hold shape names and numeric or enum
 * settings fixed at construction; most expose them read-only. The Property types are observable
 * values tagged with a group string. Their setters go through SetProperty, so bound views are
 * notified, and their JSON constructors let Json.NET rebuild them from group and value.
 * ValueProperty adds bounds and a fraction-of-range calculation. IconProperty adds a command that
 * refreshes Value and runs a ribbon control through the Plugin resolved from the MvvmCross
 * container.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using garriTra.Models.OfficeColor;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.Libraries.Models
{
    /// <summary>
    /// Holds no state; its protected constructor means it can only be built through a subclass,
    /// either the shape-list branch or the value/relative shape-pair branch.
    /// </summary>
    public abstract class Parameters
    {
        protected Parameters()
        {

        }
    }

    public class ShapesParameters : Parameters
    {
        private readonly ObservableCollection<string> shapeNames;

        public ShapesParameters(List<string> shapeNames)
        {
            // Copies the list into a new collection, so later changes to the caller's list are not
            // seen here, and the collection constructor throws on a null list.
            this.shapeNames = new ObservableCollection<string>(shapeNames);
        }

        /// <summary>
        /// Only the reference is readonly: callers can still add or remove names through this
        /// collection, and those changes raise collection notifications.
        /// </summary>
        public ObservableCollection<string> ShapeNames => this.shapeNames;
    }

    public abstract class RelativeShapeParameters : Parameters
    {
        private readonly string valueShapeName;
        private readonly string relativeShapeName;

        /// <summary>
        /// Both names are stored as given, with no null or empty check.
        /// </summary>
        protected RelativeShapeParameters(string valueShapeName, string relativeShapeName)
        {
            this.valueShapeName = valueShapeName;
            this.relativeShapeName = relativeShapeName;
        }

        public string ValueShapeName => this.valueShapeName;

        public string RelativeShapeName => this.relativeShapeName;
    }

    public class AdjustmentParameters : ShapesParameters
    {
        private readonly int index;
        private readonly double startValue;
        private readonly double endValue;

        /// <summary>
        /// Index, start and end are kept as passed, with no range check and no check that start is
        /// below end.
        /// </summary>
        public AdjustmentParameters(List<string> shapeNames, int index, double startValue, double endValue) : base(shapeNames)
        {
            this.index = index;
            this.startValue = startValue;
            this.endValue = endValue;
        }

        public int Index => this.index;
        public double StartValue => this.startValue;
        public double EndValue => this.endValue;
    }

    public class ColorParameters : ShapesParameters
    {
        private readonly ColorFormatKind type;
        private readonly int accentOffset;
        private readonly double brightnessOffset;
        private readonly double tintAndShadeOffset;

        /// <summary>
        /// All four settings are stored unchanged, with no check that the offsets lie in any range.
        /// </summary>
        public ColorParameters(List<string> shapeNames, ColorFormatKind type, int accentOffset, double brightnessOffset, double tintAndShadeOffset) : base(shapeNames)
        {
            this.type = type;
            this.accentOffset = accentOffset;
            this.brightnessOffset = brightnessOffset;
            this.tintAndShadeOffset = tintAndShadeOffset;
        }

        public ColorFormatKind Type => this.type;
        public int AccentOffset => this.accentOffset;
        public double BrightnessOffset => this.brightnessOffset;
        public double TintAndShadeOffset => this.tintAndShadeOffset;
    }

    public class GradientParameters : ShapesParameters
    {
        /// <summary>
        /// The fields are nullable, but the only constructor takes non-nullable arguments, so Type
        /// and Angle always have values here.
        /// </summary>
        private readonly ColorFormatKind? type;
        private readonly double? angle;

        public GradientParameters(List<string> shapeNames, ColorFormatKind type, double angle) : base(shapeNames)
        {
            this.type = type;
            this.angle = angle;
        }

        public ColorFormatKind? Type => this.type;
        public double? Angle => this.angle;
    }

    public class PositionParameters : RelativeShapeParameters
    {
        public PositionParameters(string valueShapeName, string relativeShapeName, HorizontalAlignmentKind horizontalAlignment, VerticalAlignmentKind verticalAlignment, bool isMinimumSizeReserved) : base(valueShapeName, relativeShapeName)
        {
            this.HorizontalAlignment = horizontalAlignment;
            this.VerticalAlignment = verticalAlignment;
            this.IsMinimumSizeReserved = isMinimumSizeReserved;
        }

        /// <summary>
        /// Unlike the other parameter types, these three settings have public setters and can be
        /// changed after construction.
        /// </summary>
        public HorizontalAlignmentKind HorizontalAlignment { get; set; }

        public VerticalAlignmentKind VerticalAlignment { get; set; }

        public bool IsMinimumSizeReserved { get; set; }
    }

    public class RelativePositionParameters : RelativeShapeParameters
    {
        /// <summary>
        /// Three independent offset pairs are kept: absolute, percent of the relative shape, and
        /// percent of the value shape. The constructor does not combine or check them.
        /// </summary>
        private readonly double offsetX;
        private readonly double offsetY;

        private readonly double offsetXPercentByRelativeShape;
        private readonly double offsetYPercentByRelativeShape;

        private readonly double offsetXPercentByValueShape;
        private readonly double offsetYPercentByValueShape;

        public RelativePositionParameters(string valueShapeName, string relativeShapeName, double offsetX, double offsetY, double offsetXPercentByRelativeShape, double offsetYPercentByRelativeShape,  double offsetXPercentByValueShape, double offsetYPercentByValueShape) : base(valueShapeName, relativeShapeName)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.offsetXPercentByRelativeShape = offsetXPercentByRelativeShape;
            this.offsetYPercentByRelativeShape = offsetYPercentByRelativeShape;
            this.offsetXPercentByValueShape = offsetXPercentByValueShape;
            this.offsetYPercentByValueShape = offsetYPercentByValueShape;
        }

        public double OffsetX => this.offsetX;
        public double OffsetY => this.offsetY;

        public double OffsetXPercentByRelativeShape => this.offsetXPercentByRelativeShape;
        public double OffsetYPercentByRelativeShape => this.offsetYPercentByRelativeShape;

        public double OffsetXPercentByValueShape => this.offsetXPercentByValueShape;
        public double OffsetYPercentByValueShape => this.offsetYPercentByValueShape;
    }

    /// <summary>
    /// The group is fixed at construction; only subclasses add a changeable, notifying value.
    /// </summary>
    [DataContract]
    public class Property : MvxNotifyPropertyChanged
    {
        private readonly string group;

        public Property(string group)
        {
            this.group = group;
        }

        [DataMember]
        public string Group => this.group;
    }

    [DataContract]
    public class Property<T> : Property
    {
        private T value;

        /// <summary>
        /// Json.NET matches the group and value parameters by name to the JSON properties when it
        /// deserializes.
        /// </summary>
        [JsonConstructor]
        protected Property(string group, T value) : base(group)
        {
            this.value = value;
        }

        [DataMember]
        public T Value
        {
            get => this.value;
            // SetProperty updates the field and raises PropertyChanged only when the new value
            // differs from the current one.
            set => this.SetProperty(ref this.value, value);
        }
    }

    [DataContract]
    public class ValueProperty : Property<double>
    {
        private int decimalDigits;
        private bool isPercentValue;
        private double minimumValue;
        private double maximumValue;
        /// <summary>
        /// Fixed at construction and not tied to DecimalDigits. The format "0.0##" shows at least
        /// one and at most three decimals, so 2.5 gives "2.5" and 2.12345 gives "2.123".
        /// </summary>
        private readonly double valueInternal;
        private readonly string valueStringFormat;

        [JsonConstructor]
        public ValueProperty(string group, double value, double minimumValue, double maximumValue, bool isPercentValue, int decimalDigits) : base(@group, value)
        {
            this.valueInternal = 1;
            this.valueStringFormat = "0.0##";

            this.isPercentValue = isPercentValue;
            this.minimumValue = minimumValue;
            this.maximumValue = maximumValue;
            this.decimalDigits = decimalDigits;
        }

        public double ValueInternal => this.valueInternal;

        public string ValueStringFormat => this.valueStringFormat;

        [DataMember]
        public double MinimumValue
        {
            get => this.minimumValue;
            set => this.SetProperty(ref this.minimumValue, value);
        }

        [DataMember]
        public double MaximumValue
        {
            get => this.maximumValue;
            set => this.SetProperty(ref this.maximumValue, value);
        }

        [DataMember]
        public int DecimalDigits
        {
            get => this.decimalDigits;
            set => this.SetProperty(ref this.decimalDigits, value);
        }

        [DataMember]
        public bool IsPercentValue
        {
            get => this.isPercentValue;
            set => this.SetProperty(ref this.isPercentValue, value);
        }

        /// <summary>
        /// Returns Value as a fraction of the range width, capped at 1 but not floored at 0. With
        /// 0..200 and Value 50 the result is 0.25. With 20..120 and Value 10 it is -0.1.
        /// </summary>
        public double PercentValue()
        {
            var d = this.Value;
            if (this.minimumValue != 0)
            {
                // The minimum is shifted to zero so that the fraction starts at the lower
                // bound, so for 20..120 with Value 70 the result is 0.5.
                d = d - this.MinimumValue;
            }

            // Math.Abs keeps the divisor positive even if the maximum is below the minimum. When
            // they are equal, a positive numerator gives infinity, which is capped to 1, and a
            // zero numerator gives NaN, which is returned unchanged.
            var percentValue = d / Math.Abs(this.MaximumValue - this.MinimumValue);

            if (percentValue > 1)
            {
                percentValue = 1;
            }

            return percentValue;
        }
    }

    /// <summary>
    /// Only fixes the value type to OfficeColor; its public JSON constructor lets Json.NET create
    /// instances directly.
    /// </summary>
    [DataContract]
    public class ColorProperty : Property<OfficeColor>
    {
        [JsonConstructor]
        public ColorProperty(string group, OfficeColor value) : base(group, value)
        {

        }
    }

    [DataContract]
    public class IconProperty : Property<object>
    {
        /// <summary>
        /// Created on first access of SelectIconsCommand and then reused for the life of the
        /// object.
        /// </summary>
        private IMvxCommand selectIconsCommand;

        [JsonConstructor]
        public IconProperty(string group, object value) : base(group, value)
        {

        }

        public IMvxCommand SelectIconsCommand =>
            this.selectIconsCommand ?? (this.selectIconsCommand = new MvxAsyncCommand(async () =>
            {
                // Raising the Value notification first makes bound views re-read the current value
                // before the picker runs.
                await this.RaisePropertyChanged(nameof(this.Value));
                // Plugin is resolved from the container on each execution rather than stored on
                // the property.
                var plugin = Mvx.IoCProvider.Resolve<Plugin>();
                // The picker is the library button named SelectIcons.
                await plugin.ExecuteRibbonControl(@"SelectIcons");
            }));
    }

    /// <summary>
    /// Only fixes the value type to bool; changes notify through the inherited Value setter.
    /// </summary>
    [DataContract]
    public class BooleanProperty : Property<bool>
    {
        [JsonConstructor]
        public BooleanProperty(string group, bool value) : base(group, value)
        {

        }
    }

    /// <summary>
    /// Only fixes the value type to string; a null value is accepted and stored.
    /// </summary>
    [DataContract]
    public class StringProperty : Property<string>
    {
        [JsonConstructor]
        public StringProperty(string group, string value) : base(group, value)
        {

        }
    }
}
