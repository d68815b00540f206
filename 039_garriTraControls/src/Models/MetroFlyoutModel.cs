using System;
using garriTra.Models;
using garriTra.Models.Plugin;
using garriTra.Models.Event;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Controls.Models
{
    /// <summary>
    /// Flyout view model whose IsOpen change raises IsOpenChanged, then initializes the view model
    /// when opened and finalizes it when closed.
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

                    // Opening initializes the flyout (its subscriptions at once, its data loaded
                    // without waiting), closing finalizes it.
                    if (value)
                    {
                        InitializeViewModel();
                        _ = InitializeViewModelAsync();
                    }
                    else
                    {
                        FinalizeViewModel();
                    }
                }
            }
        }
        #endregion
    }
}
