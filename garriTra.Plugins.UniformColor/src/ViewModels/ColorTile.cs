/*
 * Shared base for color tile view models, with a selection flag that raises change notification.
 */
namespace garriTra.Plugins.UniformColor.ViewModels
{
    using GalaSoft.MvvmLight;

    public abstract class ColorTile : ViewModelBase
    {
        private bool isSelected;
        public bool IsSelected { get => isSelected; set => Set(() => IsSelected, ref isSelected, value); }
    }
}
