/*
 * Base for settings defined by a start value and an interval. Both are serialised and raise change
 * notifications, and the editor steps them by 0.01 and shows two decimals. Arithmetic adds the
 * interval once per index, and Geometric multiplies by the interval once per index.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.AnimationSequence.Models;

[DataContract]
public abstract class StartIntervalValueSettingViewModel : ValueSetting {
    /// <summary>
    /// 值间距
    /// </summary>
    private double _intervalValue;

    /// <summary>
    /// 起始值
    /// </summary>
    private double _startValue;

    /// <summary>
    /// 起始值
    /// </summary>
    [DataMember]
    public double StartValue {
        get => _startValue;
        set => SetProperty(ref _startValue, value, nameof(StartValue));
    }

    /// <summary>
    /// 值间距
    /// </summary>
    [DataMember]
    public double IntervalValue {
        get => _intervalValue;
        set => SetProperty(ref _intervalValue, value, nameof(IntervalValue));
    }

    /// <summary>
    /// 值加减最小单位
    /// </summary>
    public double ValueInterval => 0.01;

    /// <summary>
    /// 值显示格式转换
    /// </summary>
    public string ValueStringFormat => "F2";
}

public class ArithmeticValueSettingViewModel : StartIntervalValueSettingViewModel {
    [DataMember]
    public override ValueSettingKind Kind => ValueSettingKind.Arithmetic;

    /// <summary>
    /// Start 0 and interval 0.1 give 0, 0.1, 0.2, 0.3 for indexes 0 to 3.
    /// </summary>
    public override double GetValue(int index) => StartValue + index * IntervalValue;
}

public class GeometricValueSettingViewModel : StartIntervalValueSettingViewModel {
    [DataMember]
    public override ValueSettingKind Kind => ValueSettingKind.Geometric;

    /// <summary>
    /// Start 0.1 and ratio 2 give 0.1, 0.2, 0.4, 0.8. Index 0 always returns StartValue because
    /// Math.Pow(x, 0) is 1, and a start of 0 yields 0 everywhere.
    /// </summary>
    public override double GetValue(int index) => Math.Pow(IntervalValue, index) * StartValue;
}
