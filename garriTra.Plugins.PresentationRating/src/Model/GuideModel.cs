/*
 * Holds a guide's orientation and position as plain values. Orientation falls back to Vertical
 * when it is missing or unset, and position falls back to 0 when it is null.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;

namespace garriTra.Plugins.PresentationRating.Model
{
    public class GuideModel
    {
        #region Constructors and Destructors

        private readonly DirectionValues orientation;
        private readonly int position;

        public GuideModel(EnumValue<DirectionValues> orientation, Int32Value position)
        {
            this.orientation = orientation?.HasValue ?? false ? orientation.Value : DirectionValues.Vertical;
            if (position == null)
            {
                // Leaves position at its default of 0.
                return;
            }

            this.position = position.Value;
        }

        public DirectionValues Orientation => this.orientation;

        public int Position => this.position;

        #endregion
    }
}
