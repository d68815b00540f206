/*
 * Kind of adjustment value: line, ray, segment or angle; Line is the default.
 */
namespace garriTra.Plugins.AdjustmentsEditor.Models
{
    public enum AdjustmentValueType
    {
        Line,
        Ray,
        Segment,
        Angle
    }
}
