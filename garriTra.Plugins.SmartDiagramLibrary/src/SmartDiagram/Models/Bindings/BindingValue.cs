/*
 * Stores a numeric value together with its minimum, middle and maximum bounds, a step interval and
 * a display format. It derives signed and proportional fractions from these. Every property raises
 * change notification, and the three fraction methods read the current values on each call without
 * caching anything.
 */
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;

namespace garriTra.Plugins.SmartDiagram.Models.Bindings
{
    [DataContract]
    public class BindingValue : ViewModelBase
    {
        private double _IntervalValue;

        [DataMember]
        public double IntervalValue
        {
            get { return _IntervalValue; }
            set { Set(() => IntervalValue, ref _IntervalValue, value); }
        }

        private double _MaximumValue;

        [DataMember]
        public double MaximumValue
        {
            get { return _MaximumValue; }
            set { Set(() => MaximumValue, ref _MaximumValue, value); }
        }

        private double _MiddleValue;

        [DataMember]
        public double MiddleValue
        {
            get { return _MiddleValue; }
            set { Set(() => MiddleValue, ref _MiddleValue, value); }
        }

        private double _MinimumValue;

        [DataMember]
        public double MinimumValue
        {
            get { return _MinimumValue; }
            set { Set(() => MinimumValue, ref _MinimumValue, value); }
        }

        private string _ValueStringFormat;

        [DataMember]
        public string ValueStringFormat
        {
            get { return _ValueStringFormat; }
            set { Set(() => ValueStringFormat, ref _ValueStringFormat, value); }
        }

        private double _Value;

        [DataMember]
        public double Value
        {
            get { return _Value; }
            set { Set(() => Value, ref _Value, value); }
        }

        /// <summary>
        /// The defaults give a 0 to 100 range with minimum, middle and value left at 0, a step of
        /// 1, and a format with no decimals.
        /// </summary>
        public BindingValue()
        {
            IntervalValue = 1;
            MaximumValue = 100;
            ValueStringFormat = "{0:F0}";
        }

        /// <summary>
        /// Returns a signed fraction of the distance from the middle to whichever bound the value
        /// lies toward. With minimum 0, middle 50 and maximum 100, a value of 75 gives 0.5 and a
        /// value of 25 gives -0.5. A value equal to the middle returns 0 without dividing.
        /// </summary>
        public double PercentValue()
        {
            if (Value > MiddleValue)
            {
                return (Value - MiddleValue) / (MaximumValue - MiddleValue);
            }
            else if (Value < MiddleValue)
            {
                return (Value - MiddleValue) / (MiddleValue - MinimumValue);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// This is the share of the full range below the middle. With 0, 50 and 100 it is 0.5, and
        /// it adds up to 1 with RightPercentValue whenever the range is non-empty.
        /// </summary>
        public double LeftPercentValue()
        {
            return (MiddleValue - MinimumValue) / (MaximumValue - MinimumValue);
        }

        /// <summary>
        /// With minimum 0, middle 20 and maximum 100, this gives 0.8.
        /// </summary>
        public double RightPercentValue()
        {
            return (MaximumValue - MiddleValue) / (MaximumValue - MinimumValue);
        }
    }
}
