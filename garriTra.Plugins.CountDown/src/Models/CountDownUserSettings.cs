/*
 * Persisted count-down settings: total time, warning time and whether warning is enabled.
 */
namespace garriTra.Plugins.CountDown.Models
{
    public class CountDownUserSettings
    {
        public TimeValue TotalTimeValue { get; set; }
        
        public TimeValue WarningTimeValue { get; set; }

        public bool IsWarningTime { get; set; }
    }
}
