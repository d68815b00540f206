/*
 * Holds a countdown's settings as an immutable value: total time, warning time, and the warning
 * and countdown flags. The parameterless constructor supplies defaults, while the constructor
 * marked for Newtonsoft.Json lets deserialization fill the get-only properties, which have no
 * setters it could otherwise use.
 */
using garriTra.Plugins.CountDown.Models;
using Newtonsoft.Json;

namespace garriTra.Plugins.CountDown.ViewModels
{
    /// <summary>
    /// 当前用户计时设置结构
    /// </summary>
    public class UserSettings
    {
        /// <summary>
        /// 时间格式初始化
        /// </summary>
        public UserSettings()
        {
            
            // Default total of 10 minutes; IsWarningTime and IsCountDown stay false because this
            // constructor never sets them.
            TotalTimeValue = new TimeValue(TimeUnit.Minute, 10, 0, 60);//客户端打开后显示的时间值
            WarningTimeValue = new TimeValue(TimeUnit.Minute, 1, 0, 60);   //默认警告时间值
        }

        /// <summary>
        /// 客户端设置初始化
        /// </summary>
        /// <param name="totalTimeValue">总时间</param>
        /// <param name="warningTimeValue">警告时间</param>
        /// <param name="isWarningTime">警告状态</param>
        /// <param name="isCountDown">倒数状态</param>
        [JsonConstructor]
        public UserSettings(
                                TimeValue totalTimeValue,
                                TimeValue warningTimeValue,
                                bool isWarningTime,
                                bool isCountDown
                            )
        {
            // Values are stored as given with no null check, so JSON that lacks a time value
            // leaves that property null.
            TotalTimeValue = totalTimeValue;
            WarningTimeValue = warningTimeValue;
            IsWarningTime = isWarningTime;
            IsCountDown = isCountDown;
        }

        /// <summary>
        /// 总时间
        /// </summary>
        public TimeValue TotalTimeValue { get; }

        /// <summary>
        /// 警告时间值
        /// </summary>
        public TimeValue WarningTimeValue { get; }

        /// <summary>
        /// 警告状态
        /// </summary>
        public bool IsWarningTime { get; }

        /// <summary>
        /// 倒数状态
        /// </summary>
        public bool IsCountDown { get; }
    }
}
