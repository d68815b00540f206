/*
 * Feature flyout model that turns each change of IsOpen into a notification followed by a
 * lifecycle call. Opening raises IsOpenChanged and then InitializeViewModel, which in the base
 * subscribes to the host application's window events; closing raises the event and then
 * FinalizeViewModel, which unsubscribes them. Unlike MetroFlyoutModel, it runs no asynchronous
 * initialization step.
 */
using System;
using garriTra.Models;
using MahApps.Metro.Controls.Dialogs;
using garriTra.Models.Plugin;
using garriTra.Models.Event;

namespace garriTra.Controls.Models
{
    /// <summary>
    /// Feature flyout whose IsOpen also drives InitializeViewModel and FinalizeViewModel.
    /// </summary>
    public class MetroFuncFlyoutModel : MetroFuncDialogModel, IMetroFuncFlyoutModel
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
        /// <summary>
        /// Uses the base's parameterless path, so Application is null and opening tracks no
        /// windows.
        /// </summary>
        public MetroFuncFlyoutModel()
        {
        }

        public MetroFuncFlyoutModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
        }

        /// <summary>
        /// Takes the given model's coordinator; the host stays null.
        /// </summary>
        public MetroFuncFlyoutModel(IMetroDialogModel viewModel)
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
                // Unchanged values return early, so the hooks never run twice for one state.
                if (!Set(() => IsOpen, ref this.isOpen, value))
                {
                    return;
                }
                
                // 在initialize前先做事件处理
                if (IsOpenChanged != null)
                {
                    IsOpenChanged?.Invoke(this, new EventArgs<bool>(value));
                }

                // Handlers have already run, so on opening they see ActiveWindow and
                // ActivePresentation before these are refreshed.
                if (IsOpen)
                {
                    InitializeViewModel();
                }
                else
                {
                    FinalizeViewModel();
                }
            }
        }

        #endregion
    }
}
