/*
 * Evaluates a user-written formula for each index by putting the index into the text and computing
 * it with a DataTable, which is created once per instance and reused.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.AnimationSequence.Models
{
    [DataContract]
    public class CustomValueSettingViewModel : ValueSetting
    {
        private readonly DataTable _dataTable;

        private readonly ValueSettingType _valueSette;

        private string _expression;

        public CustomValueSettingViewModel()
        {
            _dataTable = new DataTable();
            _valueSette = ValueSettingType.Custom;
        }

        [DataMember]
        public string Expression
        {
            get => _expression;
            set => SetProperty(ref _expression, value);
        }

        [DataMember]
        [JsonConverter(typeof(StringEnumConverter))]
        public override ValueSettingType Type => _valueSette;

        public override double GetValue(int index)
        {
            // A null Expression yields 0.0; otherwise every lowercase x becomes the index digits,
            // so "x*2+1" at index 3 is computed as "3*2+1" and converted to 7.0.
            return Expression == null
                ? 0.0
                : Convert.ToDouble(_dataTable.Compute(Expression.Replace("x", index.ToString()), string.Empty));
        }
    }
}
