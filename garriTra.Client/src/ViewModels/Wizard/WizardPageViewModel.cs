/*
 * Base class for wizard pages. It resolves IClient and IEventAggregator from the global container
 * at construction and exposes a bindable button display mode and Next-enabled state. Subclasses
 * implement GetIsNextEnabled and call RefreshNextButtonState to copy its result into
 * IsNextButtonEnabled. GoToNext is the abstract action for leaving the page.
 */
using DryIoc;
using garriTra.IoC;
using garriTra.Models.Session;
using Prism.Events;
using System.Threading.Tasks;
using garriTra.Controls.Models;
using garriTra.Models.Plugin;
using MetroFlyoutModel = garriTra.Controls.Models.MetroFlyoutModel;

namespace garriTra.Client.ViewModels.Wizard
{
    /// <summary>
    /// Wizard viewmodel
    /// </summary>
    public abstract class WizardPageViewModel : MetroFlyoutModel
    {
        protected WizardPageViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
            // Resolved in the base constructor, so both services are already set when a derived
            // constructor body runs.
            Client = GlobalContainer.Instance.Resolve<IClient>();
            EventAggregator = GlobalContainer.Instance.Resolve<IEventAggregator>();
        }

        protected IClient Client { get; }

        protected IEventAggregator EventAggregator { get; }

        private Telerik.Windows.Controls.Wizard.WizardPageButtonsDisplayMode _buttonsDisplayMode;
        private bool _isNextButtonEnabled;

        /// <summary>
        /// 获取或设置当前页面按钮的显示模式
        /// </summary>
        public Telerik.Windows.Controls.Wizard.WizardPageButtonsDisplayMode ButtonsDisplayMode
        {
            get => _buttonsDisplayMode;
            set => SetProperty(ref _buttonsDisplayMode, value);
        }

        /// <summary>
        /// Called only from RefreshNextButtonState, so the button state changes only when that
        /// method is called.
        /// </summary>
        protected abstract bool GetIsNextEnabled();

        /// <summary>
        /// 获取或设置下一步按钮是否可用
        /// </summary>
        public bool IsNextButtonEnabled
        {
            get => _isNextButtonEnabled;
            set => SetProperty(ref _isNextButtonEnabled, value);
        }

        /// <summary>
        /// Call after any change that affects whether Next is allowed, or the bound button keeps
        /// its old state.
        /// </summary>
        protected void RefreshNextButtonState()
        {
            IsNextButtonEnabled = GetIsNextEnabled();
        }

        /// <summary>
        /// 前往下一步
        /// </summary>
        public abstract Task GoToNext();
    }
}
