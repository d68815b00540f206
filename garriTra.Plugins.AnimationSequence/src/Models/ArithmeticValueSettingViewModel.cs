/*
 * Computes arithmetic-sequence values from the inherited start and interval, and reports its Type
 * as the enum name in JSON.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public class ArithmeticValueSettingViewModel : StartIntervalValueSettingViewModel
    {
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ValueSettingType Type => ValueSettingType.Arithmetic;

        public override double GetValue(int index)
        {
            // Start 1, interval 0.5, index 3 gives 2.5.
            return StartValue + index * IntervalValue;
        }
    }
}
