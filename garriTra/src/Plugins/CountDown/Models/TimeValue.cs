/*
 * Holds a count-down duration both as total seconds and as hour, minute and second parts, and
 * keeps the two in step for bindings. Setting Value splits it into the parts, and setting any part
 * rebuilds Value from all three through UpdateValue.
 */
using System;
using System.Runtime.Serialization;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.CountDown.Models
{
    [DataContract]
    public class TimeValue : MvxNotifyPropertyChanged
    {
        public TimeValue(long value)
        {
            var timeSpan = new TimeSpan(Hours, Minutes, Seconds);
            _valueMaximum = (long) timeSpan.TotalSeconds;
            Value = value;
        }

        public long ValueInterval => 1;
        public string ValueStringFormat => @"{0:00}";

        public long ValueMinimum => 0;

        private long _valueMaximum;

        public long ValueMaximum
        {
            get => _valueMaximum;
            set => SetProperty(ref _valueMaximum, value);
        }

        private long _value;

        public long Value
        {
            get => _value;
            set
            {
                // SetProperty returns false when the value is unchanged, so setting the same
                // number again skips the split and the notifications.
                if (!SetProperty(ref _value, value)) return;
                // Example: 3725 seconds splits into 1 hour, 2 minutes and 5 seconds.
                var timeSpan = TimeSpan.FromSeconds(value);
                // The backing fields are written directly so the part setters do not call
                // UpdateValue again.
                _hours = timeSpan.Hours;
                _minutes = timeSpan.Minutes;
                _seconds = timeSpan.Seconds;
                // One broad notification refreshes the part bindings, which changed without
                // raising their own events.
                RaiseAllPropertiesChanged();
            }
        }

        private int _hours;

        public int HoursMinimumValue => 0;
        public int HoursMaximumValue => 23;

        public int Hours
        {
            get => _hours;
            set
            {
                if (!SetProperty(ref _hours, value)) return;
                UpdateValue();
            }
        }

        private int _minutes;

        public int MinutesMinimumValue => 0;
        public int MinutesMaximumValue => 59;

        public int Minutes
        {
            get => _minutes;
            set
            {
                if (!SetProperty(ref _minutes, value)) return;
                UpdateValue();
            }
        }

        private int _seconds;

        public int SecondsMinimumValue => 0;
        public int SecondsMaximumValue => 59;

        public int Seconds
        {
            get => _seconds;
            set
            {
                if (!SetProperty(ref _seconds, value)) return;
                UpdateValue();
            }
        }

        private void UpdateValue()
        {
            var timeSpan = new TimeSpan(_hours, _minutes, _seconds);
            // Writes the field rather than the property, so the parts are not split again and
            // re-notified; for example, 0 h, 1 min and 30 s gives 90.
            _value = (long) timeSpan.TotalSeconds;
            RaisePropertyChanged(nameof(Value));
        }
    }
}
