namespace garriTra.Plugins.AdjustmentsEditor.Models
{
    /// <summary>
    /// The Adjustment value type enumerator.
    /// </summary>
    public enum AdjustmentValueType
    {
        /// <summary>
        /// The line type.
        /// </summary>
        Line = 0,

        /// <summary>
        /// The ray type.
        /// </summary>
        Ray = 1,

        /// <summary>
        /// The segment type.
        /// </summary>
        Segment = 2,

        /// <summary>
        /// The angle type.
        /// </summary>
        Angle = 3
    }
}
