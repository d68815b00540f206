/*
 * Defines four geometric kinds an adjustment can be.
 */
namespace garriTra.Plugins.AdjustmentsEditor.Models
{
    public enum AdjustmentType
    {
        /// <summary>
        /// Listed first, so Line is zero and the default value.
        /// </summary>
        Line, 
        Ray,  
        Segment,
        Angle
    }
}
