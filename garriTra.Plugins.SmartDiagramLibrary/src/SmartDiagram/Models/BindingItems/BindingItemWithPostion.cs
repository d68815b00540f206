/*
 * Sizes and places a value shape inside a relative shape according to a binding value's percent.
 * The parameter class holds serialisable, change-notifying settings: the names of both shapes, an
 * alignment per axis and a minimum-size switch. PopulateValue finds the two shapes by name among
 * the bound shapes. It then sets the width and the horizontal offset, then the height and the
 * vertical offset. Each offset is added to the relative shape's Left or Top.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Plugins.SmartDiagram.Models.BindingGroups;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.SmartDiagram.Models.BindingItems
{
    [DataContract]
    public class BindingItemWithPostionParameter : ViewModelBase
    {
        private BindingHorizontalAlignmentParameter _horizontalAlignment;

        private bool _keepMinimumSize;

        private string _relativeShapeName;

        private string _valueShapeName;

        private BindingVerticalAlignmentParameter _verticalAlignment;

        /// <summary>
        /// Vertical alignment defaults to Stretch, so a new parameter fills the relative shape's
        /// full height unless it is changed.
        /// </summary>
        public BindingItemWithPostionParameter()
        {
            _verticalAlignment = BindingVerticalAlignmentParameter.Stretch;
        }

        [DataMember]
        public BindingVerticalAlignmentParameter VerticalAlignment
        {
            get => _verticalAlignment;
            set => Set(() => VerticalAlignment, ref _verticalAlignment, value);
        }

        [DataMember]
        public BindingHorizontalAlignmentParameter HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => Set(() => HorizontalAlignment, ref _horizontalAlignment, value);
        }

        /// <summary>
        /// When true, each axis grows from the relative shape's shorter side up to that axis's full
        /// length, instead of from zero.
        /// </summary>
        [DataMember]
        public bool KeepMinimumSize
        {
            get => _keepMinimumSize;
            set => Set(() => KeepMinimumSize, ref _keepMinimumSize, value);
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

    public class BindingItemWithPostion : BindingItem<BindingItemWithPostionParameter>
    {
        public BindingItemWithPostion()
        {
            Type = BindingItemType.Postion;
            ParentType = BindingGroupType.Value;
        }

        public override void PopulateValue(object value)
        {
            // Anything other than a BindingValue, or a missing parameter, leaves the shapes
            // unchanged.
            if (!(value is Models.Bindings.BindingValue bindingValue)) return;

            var parameter = BindingParameter;

            if (parameter == null) return;

            var percentValue = bindingValue.PercentValue();

            // FirstOrDefault means that if several bound shapes share a name, only the first one
            // is used; if either name is not found, nothing is changed.
            var valueShape = BindingShapes.FirstOrDefault(shape => shape.Name == parameter.ValueShapeName);
            var relativeShape = BindingShapes.FirstOrDefault(shape => shape.Name == parameter.RelativeShapeName);

            if (valueShape == null || relativeShape == null) return;

            var relativeShapeWidth = relativeShape.Width;
            var relativeShapeHeight = relativeShape.Height;
            // With a 200 x 50 relative shape the minimum is 50, so with KeepMinimumSize a zero
            // percent still gives a 50 x 50 value shape.
            var relativeShapeMinimumSize = Math.Min(relativeShape.Width, relativeShape.Height);

            var horizontalAlignment = parameter.HorizontalAlignment;
            // Stretch ignores the percent and uses the full width.
            var widthPercentValue = horizontalAlignment == BindingHorizontalAlignmentParameter.Stretch ? 1 : percentValue;
            // Example with a 200-wide relative shape and a percent of 0.5: KeepMinimumSize gives
            // 50 + 150 * 0.5 = 125, otherwise 200 * 0.5 = 100.
            var width = parameter.KeepMinimumSize ? relativeShapeMinimumSize + (relativeShapeWidth - relativeShapeMinimumSize) * widthPercentValue : relativeShapeWidth * widthPercentValue;
            SetWidth(valueShape, width);
            // Uses the width just computed, not the shape's read-back width. Center with width 125
            // gives (200 - 125) / 2 = 37.5; Right gives 75; any other alignment gives 0, which
            // keeps the left edges flush.
            var offsetX = horizontalAlignment == BindingHorizontalAlignmentParameter.Center ? (relativeShapeWidth - width) / 2 :
                            horizontalAlignment == BindingHorizontalAlignmentParameter.Right ? relativeShapeWidth - width : 0;
            SetOffsetX(valueShape, relativeShape, offsetX);

            var verticalAlignment = parameter.VerticalAlignment;
            // Same rule as the horizontal axis. With the default Stretch and KeepMinimumSize on a
            // 200 x 50 shape, the height is 50 + (50 - 50) * 1 = 50.
            var heightPercentValue = verticalAlignment == BindingVerticalAlignmentParameter.Stretch ? 1 : percentValue;
            var height = parameter.KeepMinimumSize ? relativeShapeMinimumSize + (relativeShapeHeight - relativeShapeMinimumSize) * heightPercentValue : relativeShapeHeight * heightPercentValue;
            SetHeight(valueShape, height);
            // Middle centres the value shape vertically, Bottom aligns the bottom edges, and any
            // other alignment keeps the top edges flush.
            var offsetY = verticalAlignment == BindingVerticalAlignmentParameter.Middle ? (relativeShapeHeight - height) / 2 :
                            verticalAlignment == BindingVerticalAlignmentParameter.Bottom ? relativeShapeHeight - height : 0;
            SetOffsetY(valueShape, relativeShape, offsetY);
        }

        /// <summary>
        /// PowerPoint shape coordinates are floats, so these helpers narrow the double results.
        /// </summary>
        private static void SetOffsetX(Shape shape, Shape relativeShape, double offsetX)
        {
            shape.Left = (float) (relativeShape.Left + offsetX);
        }

        private static void SetOffsetY(Shape shape, Shape relativeShape, double offsetY)
        {
            shape.Top = (float) (relativeShape.Top + offsetY);
        }

        private static void SetWidth(Shape shape, double width)
        {
            shape.Width = (float) width;
        }

        private static void SetHeight(Shape shape, double height)
        {
            shape.Height = (float) height;
        }
    }
}
