/*
 * Produces a uniformly random value between Minimum and Maximum for each call and ignores the
 * index, so two calls with the same index usually differ. Minimum and Maximum are serialized and
 * raise change notifications through Set. Interval and both format strings are unserialized
 * constants.
 */
using System.Runtime.Serialization;
using garriTra.Plugins.AnimationSequence.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.ViewModels {
    [DataContract]
    public class RandomValueSettingViewModel : ValueSetting {
        /// <summary>
        /// A single instance is created per setting, so successive calls continue one random
        /// sequence.
        /// </summary>
        private readonly System.Random random;

        private double maximum;

        private double minimum;

        private readonly ValueSettingType type;

        public RandomValueSettingViewModel() {
            this.random = new System.Random();
            this.type = ValueSettingType.Random;
        }

        [DataMember]
        public double Minimum {
            get {
                return this.minimum;
            }
            set {
                this.Set(() => this.Minimum, ref this.minimum, value);
            }
        }

        [DataMember]
        public double Maximum {
            get {
                return this.maximum;
            }
            set {
                this.Set(() => this.Maximum, ref this.maximum, value);
            }
        }

        /// <summary>
        /// Constant 0.01 step, consistent with the two-decimal F2 formats.
        /// </summary>
        public double Interval {
            get {
                return 0.01;
            }
        }

        public string MinimumStringFormat {
            get {
                return "F2";
            }
        }

        public string MaximumStringFormat {
            get {
                return "F2";
            }
        }

        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ValueSettingType Type {
            get {
                return this.type;
            }
        }

        public override double GetValue(int index) {
            // NextDouble lies in [0, 1) and is scaled into [Minimum, Maximum). With Minimum 1,
            // Maximum 3 and a draw of 0.25, the result is 1.5.
            return this.random.NextDouble()*(this.Maximum - this.Minimum) + this.Minimum;
        }
    }
}
