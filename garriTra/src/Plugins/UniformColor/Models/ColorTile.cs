/*
 * Abstract base for color tiles that adds only a bindable IsSelected flag; the protected
 * constructor limits creation to subclasses.
 */
using MvvmCross.ViewModels;

namespace garriTra.Plugins.UniformColor.Models
{
    public abstract class ColorTile : MvxNotifyPropertyChanged
    {
        private bool _isSelected;

        protected ColorTile()
        {
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }
    }
}
