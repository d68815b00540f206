using System;
using garriTra.Models;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Models.Plugin;
using garriTra.Models.Event;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Controls.Models
{
    /// <summary>
    /// Flyout view model whose IsOpen change raises IsOpenChanged; opening it initializes it
    /// (InitializeViewModel, then InitializeViewModelAsync), closing it finalizes it.
    /// </summary>
    public class MetroFlyoutModel : MetroDialogModel, IMetroFlyoutModel
    {
        #region [============ Fields ============]
        private bool isOpen;
        #endregion

        #region [======= Event Definition =======]
        /// <summary>
        /// Occurs when IsOpen is changed.
        /// </summary>
        public event EventHandler<EventArgs<bool>> IsOpenChanged;
        #endregion

        #region [========= Constructors =========]
        public MetroFlyoutModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) 
            : base(dialogCoordinator, host, viewModel)
        {
        }

        public MetroFlyoutModel(IMetroDialogModel viewModel)
            : base(viewModel)
        {
        }
        #endregion

        #region [========= Properties =========]
        public bool IsOpen
        {
            get
            {
                return this.isOpen;
            }
            set
            {
                // Set returns false when the value is unchanged, so assigning the same value twice
                // raises no event.
                if (Set(() => IsOpen, ref this.isOpen, value))
                {
                    if (IsOpenChanged != null)
                    {
                        IsOpenChanged?.Invoke(this, new EventArgs<bool>(value));
                    }
                    OnIsOpenChanged(value);
                }
            }
        }
        #endregion

        /// <summary>
        /// Async void, so the setter returns before the asynchronous step finishes; its failure is
        /// logged and shown, not thrown.
        /// </summary>
        private async void OnIsOpenChanged(bool isOpen)
        {
            if (!isOpen)
            {
                FinalizeViewModel();
                return;
            }
            InitializeViewModel();
            await DialogCoordinator.ShowSimpleMessageAsync(ThisViewModel, InitializeViewModelAsync, "fail to initialize view model");
        }
    }
}
