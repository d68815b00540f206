/*
 * Holds one guide's direction and offset taken from Open XML values, using Vertical when no
 * direction is given and zero when no position is given.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Presentation;

namespace garriTra.Plugins.PresentationRating.Model
{
    /// <summary>
    /// 自定义参考线
    /// </summary>
    public class GuideModel
    {
        /// <summary>
        /// 参考线方向
        /// </summary>
        private readonly DirectionValues orientation;

        /// <summary>
        /// 参考线位置
        /// </summary>
        private readonly int position;

        /// <summary>
        /// Either argument may be null; the orientation field is always set before the early
        /// return, so only the position can be left at its default.
        /// </summary>
        public GuideModel(EnumValue<DirectionValues> orientation, Int32Value position)
        {
            // 纵向为默认值
            if (orientation is null || !orientation.HasValue)
            {
                this.orientation = DirectionValues.Vertical;
            }
            else
            {
                this.orientation = orientation.Value;
            }

            // 取默认值
            if (position?.Equals(default(Int32Value)) ?? true)
                return;

            // Reached only when a position was supplied; the unwrapped int is stored unchanged.
            this.position = position.Value;
        }

        /// <summary>
        /// 参考线方向
        /// </summary>
        public DirectionValues Orientation => orientation;
        /// <summary>
        /// 参考线位置
        /// </summary>
        public int Position => position;
    }
}
