/*
 * Holds the count-down plugin's options as an immutable object, built either with defaults or by
 * Newtonsoft.Json from saved settings.
 */
using Newtonsoft.Json;

namespace garriTra.Plugins.CountDown.Models
{
    public class UserSettings
    {
        /// <summary>
        /// Defaults used when nothing is loaded: a 10-minute total and a 1-minute warning, with
        /// every flag left false.
        /// </summary>
        public UserSettings()
        {
            this.TotalTimeValue = new TimeValue(TimeUnit.Minute, 10d, 0d, 60d);
            this.WarningTimeValue = new TimeValue(TimeUnit.Minute, 1d, 0d, 60d);
        }

        /// <summary>
        /// Json.NET matches JSON property names to these parameters; a missing property arrives as
        /// its default, so time values become null rather than the defaults above.
        /// </summary>
        [JsonConstructor]
        public UserSettings(TimeValue totalTimeValue, TimeValue warningTimeValue, bool isWarningTime, bool isCountDown, bool isSummaryPopup, bool isAlwaysShowWindow, bool isExitOverTime)
        {
            this.TotalTimeValue = totalTimeValue;
            this.WarningTimeValue = warningTimeValue;
            this.IsWarningTime = isWarningTime;
            this.IsCountDown = isCountDown;
            this.IsSummaryPopup = isSummaryPopup;
            this.IsAlwaysShowWindow = isAlwaysShowWindow;
            this.IsExitOverTime = isExitOverTime;
        }

        /// <summary>
        /// Properties are get-only, so changing a setting means building a new instance.
        /// </summary>
        public TimeValue TotalTimeValue { get; }
        public TimeValue WarningTimeValue { get; }
        public bool IsCountDown { get; }
        public bool IsExitOverTime { get; }
        public bool IsWarningTime { get; }
        public bool IsSummaryPopup { get; }
        public bool IsAlwaysShowWindow { get; }
    }
}
