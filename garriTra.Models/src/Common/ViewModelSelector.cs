/*
 * Wraps a value fixed at construction with a bindable selection flag, so a list of values can show
 * which items are checked.
 */
using Prism.Mvvm;

namespace garriTra.Models.Common
{
    public class ViewModelSelector<T> : BindableBase
    {
        private bool _isSelected;

        private readonly T _value;

        public ViewModelSelector(T value)
        {
            _value = value;
        }

        public T Value
        {
            get { return _value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // SetProperty raises PropertyChanged only when the flag actually changes.
            set { SetProperty(ref _isSelected, value); }
        }
    }
}
