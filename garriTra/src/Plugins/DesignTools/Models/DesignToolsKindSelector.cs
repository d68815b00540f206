/*
 * Pairs one fixed DesignToolsKind with a bindable selection flag, so a view can list kinds and
 * mark which are selected.
 */
namespace garriTra.Plugins.DesignTools.Models
{
    using MvvmCross.ViewModels;

    public class DesignToolsKindSelector : MvxNotifyPropertyChanged
    {
        private bool _isSelected;
        private readonly DesignToolsKind _value;

        public DesignToolsKindSelector(DesignToolsKind kind)
        {
            _value = kind;
        }

        public DesignToolsKind Value
        {
            get
            {
                return _value;
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // SetProperty raises PropertyChanged only when the new value differs from the
                // stored one.
                SetProperty(ref _isSelected, value);
            }
        }
    }
}
