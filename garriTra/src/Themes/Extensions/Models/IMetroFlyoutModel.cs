/*
 * Basic Metro view model extended with a settable IsOpen flag.
 */
using MvvmCross.ViewModels;

namespace garriTra.Themes.Extensions.Models
{
    public interface IMetroFlyoutModel : IMetroBasicModel, IMvxViewModel
    {
        bool IsOpen { get; set; }
    }
}
