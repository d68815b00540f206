/*
 * Holds the chosen value type, the value-setting mode and the list of value settings in a form
 * Json.NET can write out and read back. The parameterless constructor supplies first-run defaults,
 * and the [JsonConstructor] one rebuilds a stored instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using garriTra.Plugins.AnimationSequence.Properties;
using garriTra.Plugins.AnimationSequence.ViewModels;
namespace garriTra.Plugins.AnimationSequence.Models
{
    [DataContract]
    public class UserSettings
    {
        private readonly ValueType _ValueType;
        private readonly ValueSettingType _ValueSettingType;
        private IEnumerable<ValueSetting> _ValueSettings;

        /// <summary>
        /// The defaults are Duration values, Arithmetic mode and one setting of each kind:
        /// arithmetic starting at 0 with interval 0.1, geometric starting at 0.1 with interval 2,
        /// random between 1 and 2, and custom.
        /// </summary>
        public UserSettings()
        {
            _ValueType = ValueType.Duration;
            _ValueSettingType = ValueSettingType.Arithmetic;
            ValueSettings = new List<ValueSetting>()
            {
                new ArithmeticValueSettingViewModel(){ IntervalValue=0.1,StartValue=0},
                new GeometricValueSettingViewModel(){ IntervalValue=2,StartValue=0.1},
                new RandomValueSettingViewModel(){ Maximum=2,Minimum=1},
                new CustomValueSettingViewModel()
            };
        }

        /// <summary>
        /// The properties have no public setters, so Json.NET builds the object through this
        /// constructor by matching parameters to property names.
        /// </summary>
        [JsonConstructor]
        public UserSettings(ValueType valueType, ValueSettingType valueSettingType, IEnumerable<ValueSetting> valueSettings)
        {
            _ValueType = valueType;
            _ValueSettingType = valueSettingType;
            ValueSettings = valueSettings;
        }

        [DataMember]
        public ValueType ValueType { get => _ValueType; }
        [DataMember]
        public ValueSettingType ValueSettingType { get => _ValueSettingType; }
        [DataMember]
        public IEnumerable<ValueSetting> ValueSettings { get => _ValueSettings; private set => _ValueSettings = value; }
    }
}
