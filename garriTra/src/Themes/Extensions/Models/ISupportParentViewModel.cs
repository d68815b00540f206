/*
 * Two forms give a model a settable parent view model: untyped, or generic and constrained to
 * IMvxViewModel.
 */
using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Models
{
    public interface ISupportParentViewModel
    {
        IMvxViewModel ParentViewModel { get; set; }
    }

    public interface ISupportParentViewModel<TParentViewModel> where TParentViewModel : IMvxViewModel
    {
        TParentViewModel ParentViewModel { get; set; }
    }
}
