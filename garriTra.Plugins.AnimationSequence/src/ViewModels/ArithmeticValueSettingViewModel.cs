/*
 * Computes an arithmetic sequence value for an index from StartValue and a constant Interval step.
 */
using garriTra.Plugins.AnimationSequence.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Plugins.AnimationSequence.ViewModels {
    public class ArithmeticValueSettingViewModel : StartIntervalValueSettingViewModel {
        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ValueSettingType Type {
            get { return ValueSettingType.Arithmetic; }
        }

        /// <summary>
        /// StartValue 1, Interval 0.5, index 4 gives 1 + 4 * 0.5 = 3.
        /// </summary>
        public override double GetValue(int index) {
            return this.StartValue + index * this.Interval;
        }
    }
}
