/*
 * Defines two time units, minutes and seconds, with fixed integer values.
 */
namespace garriTra.Plugins.CountDown.Models
{
    public enum TimeUnit
    {
        /// <summary>
        /// Value zero, so an unset or default TimeUnit is Minute.
        /// </summary>
        Minute = 0,
        Second = 1
    }
}
