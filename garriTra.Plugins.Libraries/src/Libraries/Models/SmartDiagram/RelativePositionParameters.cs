/*
 * Immutable set of offsets for placing a value shape against a relative shape, both named in the
 * RelativeShapeParameters base. It carries three pairs of X and Y offsets: a plain pair, and two
 * pairs whose names tie them to the relative shape and to the value shape. Nothing here combines
 * them.
 */
using garriTra.Plugins.SmartDiagram.Shared;


namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class RelativePositionParameters : RelativeShapeParameters, IRelativePositionParameters
    {
        private readonly double offsetX;
        private readonly double offsetY;
        private readonly double offsetXPercentByRelativeShape;
        private readonly double offsetYPercentByRelativeShape;
        private readonly double offsetXPercentByValueShape;
        private readonly double offsetYPercentByValueShape;

        /// <summary>
        /// Shape names go to the base constructor. The six offsets are stored as given, with no
        /// range checks, and cannot change afterwards because the fields are readonly and the
        /// properties have no setters.
        /// </summary>
        public RelativePositionParameters(
            string valueShapeName,
            string relativeShapeName,
            double offsetX,
            double offsetY,
            double offsetXPercentByRelativeShape,
            double offsetYPercentByRelativeShape,
            double offsetXPercentByValueShape,
            double offsetYPercentByValueShape
        ) : base(valueShapeName, relativeShapeName)
        {
            this.offsetX = offsetX;
            this.offsetY = offsetY;
            this.offsetXPercentByRelativeShape = offsetXPercentByRelativeShape;
            this.offsetYPercentByRelativeShape = offsetYPercentByRelativeShape;
            this.offsetXPercentByValueShape = offsetXPercentByValueShape;
            this.offsetYPercentByValueShape = offsetYPercentByValueShape;
        }

        /// <summary>
        /// Each getter returns its stored field unchanged; no conversion or percentage math happens
        /// in this class.
        /// </summary>
        public double OffsetX
        {
            get
            {
                return this.offsetX;
            }
        }


        public double OffsetY
        {
            get { return this.offsetY; }
        }



        public double OffsetXPercentByRelativeShape
        {
            get { return this.offsetXPercentByRelativeShape; }
        }



        public double OffsetYPercentByRelativeShape
        {
            get { return this.offsetYPercentByRelativeShape; }
        }



        public double OffsetXPercentByValueShape
        {
            get { return this.offsetXPercentByValueShape; }
        }



        public double OffsetYPercentByValueShape
        {
            get { return this.offsetYPercentByValueShape; }
        }
    }
}
