/*
 * Holds one editable number together with a fixed index and preset, and raises ValueChanged only
 * when the Value property actually changes.
 */
using System;
using GalaSoft.MvvmLight;
using garriTra.Models.Event;

namespace garriTra.Plugins.AdjustmentsEditor.ViewModels
{
    public class AdjustmentValue : ViewModelBase
    {
        #region  Field

        private double _value;
        private readonly int _index;
        private readonly AdjustmentPresetValue _preset;
        #endregion

        public AdjustmentValue(int index, AdjustmentPresetValue preset, double value)
        {
            _index = index;
            _preset = preset;
            _value = value;
        }

        public int Index
        {
            get { return _index; }
        }

        public AdjustmentPresetValue Preset
        {
            get { return _preset; }
        }

        public double Value
        {
            get { return _value; }
            set
            {
                // MvvmLight's Set returns false when the new number equals the current one, so
                // assigning the same value raises neither PropertyChanged nor ValueChanged.
                if (Set(() => Value, ref _value, value))
                {
                    OnValueChanged();
                }
            }
        }

        public event EventHandler<EventArgs<AdjustmentValue>> ValueChanged;

        private void OnValueChanged()
        {
            // The event argument wraps this instance, so a handler can read Index and Preset to
            // tell which value changed.
            ValueChanged?.Invoke(this, new EventArgs<AdjustmentValue>(this));
        }
    }
}
