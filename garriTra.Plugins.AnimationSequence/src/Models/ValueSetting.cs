/*
 * Common base: each setting reports its kind and maps an integer index to a number.
 */
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public abstract class ValueSetting : MvxViewModel
    {
        public abstract ValueSettingType Type { get; }

        public abstract double GetValue(int index);
    }
}
