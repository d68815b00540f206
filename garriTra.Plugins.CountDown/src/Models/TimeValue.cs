/*
 * Holds a countdown duration and its bounds in either minutes or seconds, raising MVVM change
 * notifications and serializing through data contracts or a JSON constructor. Changing CurrentUnit
 * rescales the minimum, maximum and current value into the new unit, while ActualValue reports the
 * current value in seconds.
 */
using MvvmCross.ViewModels;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.CountDown.Models
{
    [DataContract]
    public class TimeValue : MvxViewModel
    {

        TimeUnit _currentUnit;

        double _currentValue;

        double _maxValue;

        double _minValue;

        /// <summary>
        /// Assigns the fields directly, so constructing an instance raises no change notifications
        /// and converts nothing; the values are taken as already expressed in currentUnit.
        /// </summary>
        [JsonConstructor]
        public TimeValue(TimeUnit currentUnit, double currentValue, double minValue, double maxValue)
        {
            _currentUnit = currentUnit;
            _currentValue = currentValue;
            _maxValue = maxValue;
            _minValue = minValue;
        }

        #region 属性

        [DataMember]
        public double MaxValue
        {
            get { return _maxValue; }
            set { SetProperty(ref _maxValue, value); }
        }

        [DataMember]
        public double MinValue
        {
            get { return _minValue; }
            set { SetProperty(ref _minValue, value); }
        }

        [DataMember]
        public double CurrentValue
        {
            get { return _currentValue; }
            set { SetProperty(ref _currentValue, value); }
        }

        /// <summary>
        /// Not a data member, so it is not serialized but computed on each read: 2.5 in Minute unit
        /// gives 150 seconds, and any unit other than Minute or Second gives 0.
        /// </summary>
        public double ActualValue
        {
            get
            {
                switch (_currentUnit) 
                {
                    case TimeUnit.Minute:
                        return MinuteToSecond(CurrentValue);
                    case TimeUnit.Second:
                        return CurrentValue;
                    default:
                        return 0;
                }
            }
        }

        [DataMember]
        public TimeUnit CurrentUnit
        {
            get { return _currentUnit; }
            set 
            {
                // SetProperty returns false when the unit is unchanged, so values are rescaled
                // only on an actual switch; switching Second to Minute turns a maximum of 90 into
                // 1.5.
                if (SetProperty(ref _currentUnit, value))
                {
                    switch (value)
                    {
                        case TimeUnit.Minute:
                            MinValue = SecondToMinute(MinValue);
                            MaxValue = SecondToMinute(MaxValue);
                            CurrentValue = SecondToMinute(CurrentValue);
                            break;
                        case TimeUnit.Second:
                            MinValue = MinuteToSecond(MinValue);
                            MaxValue = MinuteToSecond(MaxValue);
                            CurrentValue = MinuteToSecond(CurrentValue);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        #endregion

        #region 单位统一

        /// <summary>
        /// 秒转分
        /// </summary>
        public static double SecondToMinute(double time)
        {
            // Plain division with no rounding, so 45 seconds becomes 0.75 minutes.
            return time / 60;
        }

        /// <summary>
        /// 分转秒
        /// </summary>
        public static double MinuteToSecond(double time)
        {
            return time * 60;
        }
        #endregion

    }
}
