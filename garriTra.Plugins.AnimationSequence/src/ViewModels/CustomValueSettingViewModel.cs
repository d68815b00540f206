/*
 * Evaluates a user-written Expression for each index. Every {index} placeholder is replaced with
 * the index's digits, and the text is evaluated as a DataTable expression. The result is then
 * converted to double.
 */
using System.Runtime.Serialization;
using garriTra.Plugins.AnimationSequence.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.ViewModels {
    [DataContract]
    public class CustomValueSettingViewModel : ValueSetting {
        /// <summary>
        /// Holds no data; it is kept only for its Compute evaluator.
        /// </summary>
        private readonly System.Data.DataTable table;

        private string expression;

        private readonly ValueSettingType type;

        public CustomValueSettingViewModel() {
            this.table = new System.Data.DataTable();
            this.type = ValueSettingType.Custom;
        }

        [DataMember]
        public string Expression {
            get {
                return this.expression;
            }
            set {
                this.Set(() => this.Expression, ref this.expression, value);
            }
        }

        [JsonConverter(typeof(StringEnumConverter))]
        [DataMember]
        public override ValueSettingType Type {
            get {
                return this.type;
            }
        }

        public override double GetValue(int index) {
            // Every placeholder is replaced, so index 3 turns "{index} * {index}" into "3 * 3".
            var expression = this.Expression.Replace("{index}", index.ToString());
            // An empty filter evaluates the expression alone. The returned object must be
            // convertible to double.
            return System.Convert.ToDouble(this.table.Compute(expression, string.Empty));
        }
    }
}
