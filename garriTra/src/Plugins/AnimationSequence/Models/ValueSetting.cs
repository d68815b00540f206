/*
 * Base for value generators: each subclass reports its Kind and maps an animation index to a
 * number.
 */
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Models;

public abstract class ValueSetting : MvxViewModel {
    public abstract ValueSettingKind Kind { get; }

    /// <summary>
    /// 获取Index上的自定义值
    /// </summary>
    /// <param name="index">索引</param>
    /// <returns>匹配上的自定义值</returns>
    public abstract double GetValue(int index);
}
