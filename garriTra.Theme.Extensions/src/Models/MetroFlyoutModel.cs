/*
 * Flyout view model whose IsOpen flag drives its lifecycle: opening runs the helper's initialize
 * path and closing runs its finalize path.
 */
using MvvmCross.ViewModels;
using garriTra.Theme.Extensions.Helpers;

namespace garriTra.Theme.Extensions.Models
{
    public abstract class MetroFlyoutModel : MetroDialogModel, IMetroFlyoutModel
    {
        private bool _isOpen;
         
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // SetProperty returns false when the value is unchanged, so setting the same value
                // twice does not run the lifecycle again.
                if (!SetProperty(ref _isOpen,value))
                {
                    return;
                }

                OnIsOpenChanged(value);
            }
        }


#pragma warning disable VSTHRD100 // Avoid async void methods
        /// <summary>
        /// The setter does not await this method, so IsOpen already holds the new value before
        /// initialization or finalization finishes.
        /// </summary>
        private async void OnIsOpenChanged(bool isOpened)
#pragma warning restore VSTHRD100 // Avoid async void methods
        {
            if (isOpened)
            {
                await MetroMvxViewModelHelper.InitializeViewModel(this);
            }
            else
            {
                await MetroMvxViewModelHelper.FinalizeViewModel(this);
            }
        }
    }
} 
