/*
 * Three overtime behaviours, None, Remind and Exit, valued 0 to 2.
 */
namespace garriTra.Plugins.CountDown.Models
{
    public enum OvertimeMode
    {
        None,
        Remind,
        Exit
    }
}
