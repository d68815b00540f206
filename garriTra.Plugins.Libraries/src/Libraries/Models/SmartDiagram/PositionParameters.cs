/*
 * Settings for PositionBinding: the value and reference shape names kept by the base class, how
 * each axis aligns or stretches, and whether the reference shape's smaller side acts as the
 * minimum size; unlike the other parameter types, these three are settable after construction.
 */
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class PositionParameters : RelativeShapeParameters, IPositionParameters
    {
        /// <summary>
        /// Stretch on either axis makes that axis take the reference shape's full size regardless
        /// of the percent.
        /// </summary>
        private HorizontalAlignmentKind _horizontalAlignment;
        public HorizontalAlignmentKind HorizontalAlignment
        {
            get => _horizontalAlignment;
            set => _horizontalAlignment = value;
        }

        private VerticalAlignmentKind _verticalAlignment;
        public VerticalAlignmentKind VerticalAlignment
        {
            get => _verticalAlignment;
            set => _verticalAlignment = value;
        }

        private bool _isMinimumSizeReserved;
        public bool IsMinimumSizeReserved
        {
            get => _isMinimumSizeReserved;
            set => _isMinimumSizeReserved = value;
        }

        public PositionParameters(
           string valueShapeName, string relativeShapeName, HorizontalAlignmentKind horizontalAlignment, VerticalAlignmentKind verticalAlignment, bool isMinimumSizeReserved) : base(valueShapeName, relativeShapeName)
        {
            this.HorizontalAlignment = horizontalAlignment;
            this.VerticalAlignment = verticalAlignment;
            this.IsMinimumSizeReserved = isMinimumSizeReserved;
        }
    }
}
