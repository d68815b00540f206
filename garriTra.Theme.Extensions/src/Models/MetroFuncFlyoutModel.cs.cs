/*
 * Ties a flyout's open state to its view-model lifecycle: setting IsOpen to true starts
 * initialization through MetroMvxViewModelHelper, and setting it to false starts finalization.
 */
using garriTra.Theme.Extensions.Helpers;
using System;
using System.Windows.Threading;
using NLog;

namespace garriTra.Theme.Extensions.Models
{
    public abstract class MetroFuncFlyoutModel : MetroFuncDialogModel, IMetroFuncFlyoutModel
    {
        #region Properties

        private bool _isOpen;

        public bool IsOpen
        {
            get
            {
                return _isOpen;
            }
            set
            {
                if (SetProperty(ref _isOpen, value))
                {
                    // Runs only when SetProperty returns true, and the setter does not wait for
                    // this work to finish.
                    OpenOrCloseAsync(value);
                }
            }
        }

        #endregion

        protected MetroFuncFlyoutModel() : base()
        {
        }

        /// <summary>
        /// Being async void, it cannot be awaited, so the helper keeps running after IsOpen has
        /// already changed.
        /// </summary>
        private async void OpenOrCloseAsync(bool isOpened)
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
