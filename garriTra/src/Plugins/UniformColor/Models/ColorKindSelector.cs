/*
 * Pairs a fixed ColorKind with a bindable IsSelected flag; SetProperty raises PropertyChanged only
 * when the flag actually changes value.
 */
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformColor.Models
{
    public class ColorKindSelector : MvxNotifyPropertyChanged
    {
        private bool _isSelected;

        private readonly ColorKind _value;

        public ColorKindSelector(ColorKind kind)
        {
            _value = kind;
        }

        public ColorKind Value => _value;

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
