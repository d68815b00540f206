/*
 * Computes geometric-sequence values, with the inherited interval as the ratio and the start as
 * the first term.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public class GeometricValueSettingViewModel : StartIntervalValueSettingViewModel
    {
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ValueSettingType Type => ValueSettingType.Geometric;

        public override double GetValue(int index)
        {
            // Start 2, ratio 3, index 2 gives 18.
            return Math.Pow(IntervalValue, index) * StartValue;
        }
    }
}
