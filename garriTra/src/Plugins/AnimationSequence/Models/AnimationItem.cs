/*
 * Wraps one PowerPoint animation Effect for the sequence list. It reads the shape name and effect
 * type once, keeps an editable Value that raises change notifications, fills that Value in Refresh
 * from a ValueSetting and a DealValue, and writes it back to the effect's timing in Apply, which
 * uses whatever Value holds at the time.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AnimationSequence.Models;

public class AnimationItem : MvxNotifyPropertyChanged {
    private readonly Effect _effect;
    private double _value;
    private readonly AnimationGroup _group;
    private readonly string _shapeName;
    private readonly MsoAnimEffect _effectType;

    public AnimationItem(AnimationGroup group, Effect effect) {
        _effect = effect;
        _group = group;
        // Reading the effect goes through COM and can throw; on failure the name becomes "Unknown"
        // and the effect type stays at its default.
        try {
            _shapeName = effect.DisplayName ?? effect.Index.ToString();
            _effectType = (MsoAnimEffect)effect.EffectType;
        } catch (Exception) {
            _shapeName = "Unknown";
        }
    }

    public AnimationGroup Group => _group;

    public string ShapeName => _shapeName;

    public MsoAnimEffect EffectType => _effectType;

    public double Value {
        get => _value;
        set => SetProperty(ref _value, value, nameof(Value));
    }

    public void Refresh(ValueSetting valueSetting, bool isSelected, DealValue dealValue, int index) {
        // A selected item takes the setting's value for its index, clamped by dealValue, e.g.
        // arithmetic start 0 and interval 0.1 at index 3 gives 0.3; an unselected item copies its
        // current timing, so Apply writes that back unchanged.
        Value = isSelected ? dealValue.GetSelectedValue(valueSetting.GetValue(index)) : dealValue.GetUnselectedValue(_effect.Timing);
    }

    public void Apply(ValueKind kind) {
        switch (kind) {
            case ValueKind.Delay:
                // Value is narrowed to float for the Timing properties, and any other ValueKind
                // leaves the effect untouched.
                _effect.Timing.TriggerDelayTime = (float)Value;
                break;

            case ValueKind.Duration:
                _effect.Timing.Duration = (float)Value;
                break;
        }
    }
}
