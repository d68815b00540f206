using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace garriTra.Plugins.AnimationSequence.Models;

/// <summary>
/// Picks a value uniformly in [Minimum, Maximum) each time, ignoring the index.
/// </summary>
[DataContract]
public class RandomValueSettingViewModel : ValueSetting {
    /// <summary>
    /// 随机对象
    /// </summary>
    private readonly Random _random;

    /// <summary>
    /// 最大值
    /// </summary>
    private double _maximum;

    /// <summary>
    /// 最小值
    /// </summary>
    private double _minimum;

    /// <summary>
    /// 种类
    /// </summary>
    private readonly ValueSettingKind _kind;

    public RandomValueSettingViewModel() {
        // Each instance has its own generator, so two instances created in quick succession may
        // share a seed on .NET Framework.
        _random = new Random();
        _kind = ValueSettingKind.Random;
    }

    /// <summary>
    /// 最小值
    /// </summary>
    [DataMember]
    public double Minimum {
        get => _minimum;
        set => SetProperty(ref _minimum, value, nameof(Minimum));
    }

    /// <summary>
    /// 最大值
    /// </summary>
    [DataMember]
    public double Maximum {
        get => _maximum;
        set => SetProperty(ref _maximum, value, nameof(Maximum));
    }

    /// <summary>
    /// 间隔
    /// </summary>
    public double Interval => 0.01;

    /// <summary>
    /// 默认字符格式
    /// </summary>
    public string DefaultStringFormat => "F2";

    /// <summary>
    /// 种类
    /// </summary>
    [DataMember]
    public override ValueSettingKind Kind => _kind;

    /// <summary>
    /// If Maximum is less than Minimum the range runs backwards, giving values in (Maximum,
    /// Minimum].
    /// </summary>
    public override double GetValue(int index) => _random.NextDouble() * (Maximum - Minimum) + Minimum;
}
