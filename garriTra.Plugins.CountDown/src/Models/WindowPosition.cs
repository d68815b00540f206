/*
 * Enumerates four window position options; their implicit numeric values follow declaration order,
 * starting at zero.
 */
namespace garriTra.Plugins.CountDown.Models
{
    public enum WindowPosition
    {
        Manual,
        Default,
        Sorb,
        SorbHide
    }
}
