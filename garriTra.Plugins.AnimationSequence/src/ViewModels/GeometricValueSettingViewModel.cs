/*
 * Computes a geometric sequence value: StartValue multiplied by Interval raised to the index.
 */
using System.Runtime.Serialization;
using garriTra.Plugins.AnimationSequence.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.ViewModels {
    public class GeometricValueSettingViewModel : StartIntervalValueSettingViewModel {
        [JsonConverter(typeof (StringEnumConverter))]
        [DataMember]
        public override ValueSettingType Type {
            get { return ValueSettingType.Geometric; }
        }

        public override double GetValue(int index) {
            // StartValue 2, Interval 3, index 2 gives 3^2 * 2 = 18. Index 0 yields StartValue.
            return System.Math.Pow(this.Interval, index)*this.StartValue;
        }
    }
}
