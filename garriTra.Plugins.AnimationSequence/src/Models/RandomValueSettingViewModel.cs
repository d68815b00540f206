/*
 * Draws a new random number between Minimum and Maximum on each call and ignores the index, so the
 * same index can give different values.
 */
using System;
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.Models
{
    [DataContract]
    public class RandomValueSettingViewModel : ValueSetting
    {
        private readonly Random _random;

        private readonly ValueSettingType _valueSette;

        private double _maximum;

        private double _minimum;

        public RandomValueSettingViewModel()
        {
            _random = new Random();
            _valueSette = ValueSettingType.Random;
        }

        [DataMember]
        public double Minimum
        {
            get => _minimum;
            set => SetProperty(ref _minimum, value);
        }

        [DataMember]
        public double Maximum
        {
            get => _maximum;
            set => SetProperty(ref _maximum, value);
        }

        /// <summary>
        /// This fixed step and the two-decimal format below have no DataMember, so they are left
        /// out of serialization.
        /// </summary>
        public double Interval => 0.01;

        public string DefaultStringFormat => "{0:0.00}";

        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ValueSettingType Type => _valueSette;

        public override double GetValue(int index)
        {
            // NextDouble lies in [0, 1), so 0.5 with Minimum 10 and Maximum 20 gives 15; if
            // Maximum is below Minimum, the range flips.
            return _random.NextDouble() * (Maximum - Minimum) + Minimum;
        }
    }
}
