/*
 * MvvmCross view model with icon, header key and title, plus an IsInitialized flag and async
 * initialize and finalize hooks.
 */
using MvvmCross.ViewModels;
using System.Threading.Tasks;

namespace garriTra.Themes.Extensions.Models
{
    public interface IMetroBasicModel : IMvxViewModel
    {
        string Icon { get; set; }

        string HeaderKey { get; }

        string Title { get; set; }

        bool IsInitialized { get; set; }

        Task InitializeViewModel();

        Task FinalizeViewModel();
    }
}
