/*
 * Wraps one PowerPoint animation effect with bindable properties for a list view. A caller sets
 * Value, then calls Apply to write it to the effect's delay or duration.
 */
using System;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using GalaSoft.MvvmLight;

namespace garriTra.Plugins.AnimationSequence.Models
{
    public class EffectInfo : ViewModelBase
    {
        private readonly Effect _Effect;
        private string _Group;
        private string _Name;
        private bool _IsSelected;
        private double _Value;

        public EffectInfo(Effect effect, string group) 
        {
            _Effect = effect; _Group = group;
        }
        /// <summary>
        /// Set raises a property-changed notification only when the value actually changes, so
        /// bound views refresh without redundant updates.
        /// </summary>
        public string Group { get => _Group; private set => Set(() => Group, ref _Group, value); }
        public string Name { get => _Name; private set => Set(() => Name, ref _Name, value); }
        public bool IsSelected { get => _IsSelected; set => Set(() => IsSelected, ref _IsSelected, value); }

        public double Value { get => _Value; set => Set(() => Value, ref _Value, value); }

        /// <summary>
        /// Value is narrowed to float because the Timing properties take float. For example, 0.1
        /// becomes 0.1f. Any other ValueType leaves the effect unchanged.
        /// </summary>
        public void Apply(ValueType type)
        {
            switch (type)
            {
                case ValueType.Delay:
                    _Effect.Timing.TriggerDelayTime = (float)Value;
                    break;
                case ValueType.Duration:
                    _Effect.Timing.Duration = (float)Value;
                    break;
            }

        }
    }
}
