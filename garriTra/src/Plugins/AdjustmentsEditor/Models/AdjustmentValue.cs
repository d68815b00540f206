/*
 * Holds one editable number tied to a position and a preset, both fixed at construction. Setting
 * Value sends PropertyChanged through SetProperty. It also raises ValueChanged carrying this
 * instance, so one handler can watch many values and tell which one changed.
 */
using MvvmCross.ViewModels;
using System;

namespace garriTra.Plugins.AdjustmentsEditor.Models
{
    public class AdjustmentValue : MvxNotifyPropertyChanged
    {
        #region Private fields

        private double _value;
        private readonly int _index;
        private readonly AdjustmentPresetValue _preset;

        #endregion

        #region Public members

        public AdjustmentValue(int index, AdjustmentPresetValue preset, double value)
        {
            _index = index;
            _preset = preset;
            _value = value;
        }

        public int Index => _index;

        public AdjustmentPresetValue Preset { get => _preset; }

        public double Value
        {
            get => _value;
            set
            {
                // SetProperty returns false when the new value equals the stored one, so assigning
                // the same number raises no ValueChanged.
                if (SetProperty(ref _value, value))
                {
                    OnValueChanged();
                }
            }
        }

        public event EventHandler<garriTra.Models.Event.EventArgs<AdjustmentValue>> ValueChanged;

        #endregion

        private void OnValueChanged()
        {
            // The null-conditional call means that having no subscribers is harmless.
            ValueChanged?.Invoke(this, new garriTra.Models.Event.EventArgs<AdjustmentValue>(this));
        }
    }
}
