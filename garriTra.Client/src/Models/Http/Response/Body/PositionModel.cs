/*
 * Placement of an item, combining the System.Windows horizontal and vertical alignment enums with
 * a PositionType and an integer index. ContentAdvertisementModel receives it as its Position.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using Newtonsoft.Json;
    using System.Windows;

    public class PositionModel : IPosition
    {
        /// <summary>
        /// JSON values are read directly into the System.Windows alignment enums, with no separate
        /// mapping step.
        /// </summary>
        [JsonConstructor]
        public PositionModel(HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, PositionType type, int index)
        {
            HorizontalAlignment = horizontalAlignment;
            VerticalAlignment = verticalAlignment;
            Type = type;
            Index = index;
        }

        public HorizontalAlignment HorizontalAlignment { get; }

        public VerticalAlignment VerticalAlignment { get; }

        public PositionType Type { get; }

        public int Index { get; }
    }
}
