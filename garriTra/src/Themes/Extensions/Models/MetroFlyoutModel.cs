/*
 * Abstract flyout view model whose IsOpen flag drives its lifecycle. Switching the flag on hands
 * this model to the helper's initialize step, and switching it off hands it to the finalize step.
 */
using garriTra.Themes.Extensions.Helpers;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace garriTra.Themes.Extensions.Models
{
    public abstract class MetroFlyoutModel : MetroDialogModel, IMetroFlyoutModel
    {
        private bool _isOpen;
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
                // SetProperty reports true only on an actual change, so assigning the current
                // value again starts neither step.
                if (SetProperty(ref _isOpen, value))
                {
                    Async(value);
                }
            }
        }

        private async void Async(bool isOpened)
        {
            if (isOpened)
            {
                await MetroViewModelHelper.InitializeViewModel(this).ConfigureAwait(true);
            }
            else
            {
                await MetroViewModelHelper.FinalizeViewModel(this).ConfigureAwait(true);
            }
        }

        protected MetroFlyoutModel()
        {

        }
    }
}
