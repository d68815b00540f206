/*
 * Three window placement modes, Manual, Welt and Hidden, valued 0 to 2.
 */
namespace garriTra.Plugins.CountDown.Models
{
    public enum WindowPosition
    {
        Manual,
        Welt,
        Hidden
    }
}
