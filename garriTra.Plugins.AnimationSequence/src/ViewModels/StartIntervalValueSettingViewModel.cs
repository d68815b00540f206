/*
 * Base for sequences defined by a start value and a step. StartValue and Interval are serialized,
 * and subclasses compute GetValue from them. Their setters go through Set, which raises
 * PropertyChanged only when the value actually changes. The remaining properties are unserialized
 * constants: a 0.01 step for each value and F2 two-decimal format strings.
 */
using System.Runtime.Serialization;

namespace garriTra.Plugins.AnimationSequence.ViewModels {
    [DataContract]
    public abstract class StartIntervalValueSettingViewModel : ValueSetting {
        private double interval;

        private double startValue;

        [DataMember]
        public double StartValue {
            get {
                return this.startValue;
            }
            set {
                this.Set(() => this.StartValue, ref this.startValue, value);
            }
        }

        [DataMember]
        public double Interval {
            get {
                return this.interval;
            }
            set {
                this.Set(() => this.Interval, ref this.interval, value);
            }
        }

        /// <summary>
        /// Unrelated to the sequence's Interval; a fixed constant.
        /// </summary>
        public double StartInterval {
            get {
                return 0.01;
            }
        }

        public double IntervalInterVal {
            get {
                return 0.01;
            }
        }

        public string StartStringFormat {
            get {
                return "F2";
            }
        }

        public string IntervalStringFormat {
            get {
                return "F2";
            }
        }
    }
}
