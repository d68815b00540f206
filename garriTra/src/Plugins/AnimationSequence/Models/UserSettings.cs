/*
 * Persisted user choice of which timing value to set and which setting kind to use, together with
 * the available settings. The JSON constructor maps the "ValueKind" and "ValueSettingKind" names
 * onto its parameters and fills in any that are missing.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.AnimationSequence.Models;

[DataContract]
public class UserSettings {
    private readonly ValueKind _valueType;
    private readonly ValueSettingKind _valueSettingType;
    private IEnumerable<ValueSetting> _valueSettings;

    [JsonConstructor]
    public UserSettings([JsonProperty("ValueKind")] ValueKind? valueType = default,
        [JsonProperty("ValueSettingKind")] ValueSettingKind? valueSettingType = default,
        IEnumerable<ValueSetting> valueSettings = null) {
        // A missing value kind means Delay, and a missing setting kind falls to the enum's zero
        // member.
        _valueType = valueType ?? ValueKind.Delay;
        _valueSettingType = valueSettingType ?? default;
        // With no saved settings, one of each kind is built: arithmetic 0, 0.1, 0.2…; geometric
        // 0.1, 0.2, 0.4…; random in [1, 2); and custom with no expression, which gives 0.
        valueSettings ??= new List<ValueSetting> {
            new ArithmeticValueSettingViewModel {
                StartValue = 0, IntervalValue = 0.10
            },
            new GeometricValueSettingViewModel {
                StartValue = 0.10, IntervalValue = 2
            },
            new RandomValueSettingViewModel {
                Minimum = 1, Maximum = 2
            },
            new CustomValueSettingViewModel()
        };

        _valueSettings = valueSettings;
    }

    [DataMember]
    public ValueKind ValueKind => _valueType;

    [DataMember]
    public ValueSettingKind ValueSettingKind => _valueSettingType;

    [DataMember]
    public IEnumerable<ValueSetting> ValueSettings {
        get => _valueSettings;
        set => _valueSettings = value;
    }
}
