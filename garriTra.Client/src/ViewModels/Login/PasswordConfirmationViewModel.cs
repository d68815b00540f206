/*
 * Abstract wizard page that collects a password and its confirmation and leaves the final check to
 * subclasses. Loaded commands from the view hand over the two password boxes, which are cleared
 * and wired to refresh the Next button on every text change. Next is enabled only when both boxes
 * contain text. A Prism event updates Description with the password requirements, and GoToNext
 * publishes the subclass's CommonSuccessModel. FinalizeViewModel detaches the text handlers and
 * the event subscription.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Client.Helpers;
using garriTra.Client.Models;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Client.ViewModels.Wizard;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using Prism.Commands;
using Prism.Events;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Wizard;

namespace garriTra.Client.ViewModels.Login
{
    public abstract class PasswordConfirmationViewModel : WizardPageViewModel
    {
        #region Private Fields

        private DelegateCommand<RoutedEventArgs> _loadedConfirmPasswordBoxCommand;
        private DelegateCommand<RoutedEventArgs> _loadedFirstPasswordBoxCommand;
        private PubSubEvent<PasswordRequirementDescriptionMessage> _passwordRequirementDescriptionMessage;
        private RadPasswordBox _confirmPasswordBox;
        private RadPasswordBox _firstPasswordBox;
        private string _description;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PasswordConfirmationViewModel(IMetroDialogModel viewModel) : base(viewModel)
        {
            // The page shows only Next and Cancel buttons.
            ButtonsDisplayMode = WizardPageButtonsDisplayMode.NextCancel;
        }

        /// <summary>
        /// Set from the Loaded command, not by binding; this setter raises no property-change
        /// notification.
        /// </summary>
        public RadPasswordBox FirstPasswordBox
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _firstPasswordBox;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _firstPasswordBox = value;
        }

        public RadPasswordBox ConfirmPasswordBox
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _confirmPasswordBox;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _confirmPasswordBox = value;
        }

        /// <summary>
        /// Filled from PasswordRequirementDescriptionMessage; like the box properties, its setter
        /// raises no change notification.
        /// </summary>
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => _description = value;
        }

        /// <summary>
        /// Created lazily on first read and reused for later reads.
        /// </summary>
        public DelegateCommand<RoutedEventArgs> LoadedFirstPasswordBoxCommand =>
            _loadedFirstPasswordBoxCommand ??
            (_loadedFirstPasswordBoxCommand = new DelegateCommand<RoutedEventArgs>(OnLoadedFirstPasswordBox));

        public DelegateCommand<RoutedEventArgs> LoadedConfirmPasswordBoxCommand =>
            _loadedConfirmPasswordBoxCommand ??
            (_loadedConfirmPasswordBoxCommand = new DelegateCommand<RoutedEventArgs>(OnLoadedConfirmPasswordBox));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void InitializeViewModel()
        {
            _passwordRequirementDescriptionMessage =
                EventAggregator.GetEvent<PubSubEvent<PasswordRequirementDescriptionMessage>>();
            // Handlers run on the UI thread; passing false lets Prism hold this subscriber weakly,
            // so FinalizeViewModel performs the explicit unsubscribe.
            _passwordRequirementDescriptionMessage.Subscribe(OnPasswordRequirementDescriptionMessage, ThreadOption.UIThread, false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnPasswordRequirementDescriptionMessage(PasswordRequirementDescriptionMessage e)
        {
            Description = e.Description;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FinalizeViewModel()
        {
            // The boxes are null until their Loaded commands fire, so each one is checked before
            // detaching.
            if (FirstPasswordBox != null)
            {
                FirstPasswordBox.TextChanged -= OnTextChange;
            }

            if (ConfirmPasswordBox != null)
            {
                ConfirmPasswordBox.TextChanged -= OnTextChange;
            }

            // The event is null if InitializeViewModel never ran.
            _passwordRequirementDescriptionMessage?.Unsubscribe(OnPasswordRequirementDescriptionMessage);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoadedConfirmPasswordBox(RoutedEventArgs e)
        {
            // The command must come from a RadPasswordBox's Loaded event, or this cast throws.
            ConfirmPasswordBox = (RadPasswordBox)e.OriginalSource;
            // Clearing on every load makes a reloaded page start empty.
            ConfirmPasswordBox.Clear();
            ConfirmPasswordBox.TextChanged += OnTextChange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLoadedFirstPasswordBox(RoutedEventArgs e)
        {
            FirstPasswordBox = (RadPasswordBox)e.OriginalSource;
            FirstPasswordBox.Clear();
            FirstPasswordBox.TextChanged += OnTextChange;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override bool GetIsNextEnabled()
        {
            // Both boxes must hold text. For example, "abc" in the first box and an empty
            // confirmation gives false. This dereferences both boxes, so both must already be
            // loaded.
            return !string.IsNullOrEmpty(ConfirmPasswordBox.Text) &&
                   !string.IsNullOrEmpty(FirstPasswordBox.Text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTextChange(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            RefreshNextButtonState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async Task GoToNext()
        {
            // The subclass result goes to every subscriber of PubSubEvent<CommonSuccessModel>;
            // this page does nothing else with it.
            var result = await GetSuccessMessage();
            EventAggregator.GetEvent<PubSubEvent<CommonSuccessModel>>().Publish(result);
        }

        public abstract Task<CommonSuccessModel> GetSuccessMessage();
    }
}
