using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Mvx.ViewModels
{
    /// <summary>
    /// The view model locator of the add-in, which reuses the view model already shown for the
    /// current PowerPoint window.
    /// </summary>
    public interface IMetroViewModelLocator : IMvxViewModelLocator
    {
    }
}
