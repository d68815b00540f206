/*
 * Flyout form of the PowerPoint-aware dialog model, in which the IsOpen flag drives the lifecycle.
 * Opening hands this model to the helper's initialize step, and closing hands it to the finalize
 * step. Only a real change of the flag triggers either step.
 */
using garriTra.Themes.Extensions.Helpers;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace garriTra.Themes.Extensions.Models
{
    public abstract class MetroFuncFlyoutModel : MetroFuncDialogModel, IMetroFuncFlyoutModel
    {
        private bool _isOpen;
        public bool IsOpen
        {
            get => _isOpen;
            set
            {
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
                // The setter does not wait for this call, so IsOpen already holds the new value
                // while this step runs.
                await MetroViewModelHelper.InitializeViewModel(this).ConfigureAwait(true);
            }
            else
            {
                await MetroViewModelHelper.FinalizeViewModel(this).ConfigureAwait(true);
            }
        }

        protected MetroFuncFlyoutModel()
        {

        }
    }
}
