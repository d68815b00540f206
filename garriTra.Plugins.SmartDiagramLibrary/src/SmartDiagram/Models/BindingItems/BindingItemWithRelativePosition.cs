/*
 * Moves a value shape to a position computed from a relative shape, without resizing it. The
 * serialisable parameter class names both shapes and gives, for each axis, a fraction of the
 * relative shape's size, a fraction of the value shape's own size, and a fixed offset.
 * PopulateValue needs a BindingValue, but only as a type check: its amount does not affect the
 * result. It finds both shapes by name among the bound shapes and sums the three terms onto the
 * relative shape's Left and Top.
 */
using System.Linq;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [DataContract]
    public class BindingItemWithRelativePostionParameter : ViewModelBase
    {
        private double _offsetX;

        private double _offsetXPercentByRelativeShape;

        private double _offsetXPercentByValueShape;

        private double _offsetY;

        private double _offsetYPercentByRelativeShape;

        private double _offsetYPercentByValueShape;

        private string _relativeShapeName;

        private string _valueShapeName;

        /// <summary>
        /// Fraction of the relative shape's width added to its Left; 0.5 reaches its horizontal
        /// centre.
        /// </summary>
        [DataMember]
        public double OffsetXPercentByRelativeShape
        {
            get => _offsetXPercentByRelativeShape;
            set => Set(() => OffsetXPercentByRelativeShape, ref _offsetXPercentByRelativeShape, value);
        }

        /// <summary>
        /// Fraction of the value shape's own width; -0.5 shifts the shape left by half its width,
        /// which centres it on the point reached so far.
        /// </summary>
        [DataMember]
        public double OffsetXPercentByValueShape
        {
            get => _offsetXPercentByValueShape;
            set => Set(() => OffsetXPercentByValueShape, ref _offsetXPercentByValueShape, value);
        }

        [DataMember]
        public double OffsetYPercentByRelativeShape
        {
            get => _offsetYPercentByRelativeShape;
            set => Set(() => OffsetYPercentByRelativeShape, ref _offsetYPercentByRelativeShape, value);
        }

        [DataMember]
        public double OffsetYPercentByValueShape
        {
            get => _offsetYPercentByValueShape;
            set => Set(() => OffsetYPercentByValueShape, ref _offsetYPercentByValueShape, value);
        }

        /// <summary>
        /// Fixed offset added after both fractional terms, in the same units as the shape's Left.
        /// </summary>
        [DataMember]
        public double OffsetX
        {
            get => _offsetX;
            set => Set(() => OffsetX, ref _offsetX, value);
        }

        [DataMember]
        public double OffsetY
        {
            get => _offsetY;
            set => Set(() => OffsetY, ref _offsetY, value);
        }

        [DataMember]
        public string ValueShapeName
        {
            get => _valueShapeName;
            set => Set(() => ValueShapeName, ref _valueShapeName, value);
        }

        [DataMember]
        public string RelativeShapeName
        {
            get => _relativeShapeName;
            set => Set(() => RelativeShapeName, ref _relativeShapeName, value);
        }
    }

    public class BindingItemWithRelativePostion : BindingItem<BindingItemWithRelativePostionParameter>
    {
        public BindingItemWithRelativePostion()
        {
            Type = BindingItemType.RelativePostion;
            ParentType = BindingGroupType.Value;
        }

        public override void PopulateValue(object value)
        {
            // The value's content is never read, but a non-BindingValue argument or a null
            // parameter cancels the move.
            if (!(value is Models.Bindings.BindingValue bindingValue)) return;

            var parameter = BindingParameter;

            if (parameter == null) return;

            var valueShape = BindingShapes.FirstOrDefault(shape => shape.Name == parameter.ValueShapeName);
            var relativeShape = BindingShapes.FirstOrDefault(shape => shape.Name == parameter.RelativeShapeName);

            // If either name matches no bound shape, neither coordinate changes.
            if (valueShape == null || relativeShape == null) return;

            // Example: relative Left 100, width 200, fraction 0.5 gives 200. A value shape 40 wide
            // with fraction -0.5 gives 180. OffsetX 5 gives Left 185, so the value shape sits
            // centred on the relative shape's middle, shifted 5 to the right.
            valueShape.Left = relativeShape.Left + relativeShape.Width * (float) parameter.OffsetXPercentByRelativeShape + valueShape.Width * (float) parameter.OffsetXPercentByValueShape + (float) parameter.OffsetX;
            // Same three-term sum on the vertical axis, using the shapes' heights and Top.
            valueShape.Top = relativeShape.Top + relativeShape.Height * (float) parameter.OffsetYPercentByRelativeShape + valueShape.Height * (float) parameter.OffsetYPercentByValueShape + (float) parameter.OffsetY;
        }
    }
}
