/*
 * Base for sequences defined by a start value and an interval, both serialized and raising change
 * notifications through SetProperty; subclasses decide how the two combine for each index.
 */
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace garriTra.Plugins.AnimationSequence.Models
{
    [DataContract]
    public abstract class StartIntervalValueSettingViewModel : ValueSetting
    {
        private readonly double _resolvingPower;

        private double _interval;

        private double _startValue;

        protected StartIntervalValueSettingViewModel()
        {
            _resolvingPower = 0.01;
            ValueStringFormat = "{0:0.00}";
        }

        [DataMember]
        public double StartValue
        {
            get => _startValue;
            set => SetProperty(ref _startValue, value);
        }

        [DataMember]
        public double IntervalValue
        {
            get => _interval;
            set => SetProperty(ref _interval, value);
        }

        /// <summary>
        /// A fixed 0.01 step and a two-decimal format, set once in the constructor and not
        /// serialized.
        /// </summary>
        public double ValueInterval => _resolvingPower;

        public string ValueStringFormat { get; }
    }
}
