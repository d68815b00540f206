/*
 * Abstract base for value settings: each reports its ValueSettingType and computes a double per
 * integer index.
 */
using garriTra.Plugins.AnimationSequence.Models;

using GalaSoft.MvvmLight;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;

namespace garriTra.Plugins.AnimationSequence.ViewModels {
    public abstract class ValueSetting : ViewModelBase {
        public abstract ValueSettingType Type { get; }

        public abstract double GetValue(int index);
    }
}
