/*
 * Backs the premium page: a fixed list of privilege images and an upgrade button whose label and
 * enabled state follow the signed-in user's group. InitializeViewModel refreshes the group through
 * the dialog helper, then subscribes to the client's PremiumUpgraded event, and FinalizeViewModel
 * removes that handler. Running the upgrade command opens a new payment view model. When an
 * upgrade is reported, the group is refreshed again, the payment view and web browser are closed
 * on the UI thread, and a payment confirmation message is shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Client.Models;
using garriTra.Client.Properties;
using garriTra.Controls.Models;
using garriTra.Models.Event;
using garriTra.Models.Helpers;
using garriTra.Models.Plugin;
using garriTra.Models.User.Info;
using MahApps.Metro.Controls.Dialogs;
using MyResources = garriTra.Client.Properties.Resources;
using ControlsResources = garriTra.Controls.Properties.Resources;
using DialogCoordinatorMessageHelper = garriTra.Controls.Helpers.DialogCoordinatorHelper.DialogCoordinatorMessageHelper;

namespace garriTra.Client.ViewModels.Profile
{
    public class PremiumViewModel : MetroFuncDialogModel
    {
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PremiumViewModel() : this(null, null, null) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PremiumViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            // Initialize fields and set defaults
            PremiumPrivileges = new ObservableCollection<ImageWithTitle>(new[]
            {
                new ImageWithTitle(MyResources.PremiumPrivilege_Image_1, MyResources.PremiumPrivilege_Label_1),
                new ImageWithTitle(MyResources.PremiumPrivilege_Image_2, MyResources.PremiumPrivilege_Label_2),
                new ImageWithTitle(MyResources.PremiumPrivilege_Image_3, MyResources.PremiumPrivilege_Label_3),
                new ImageWithTitle(MyResources.PremiumPrivilege_Image_4, MyResources.PremiumPrivilege_Label_4),
                new ImageWithTitle(MyResources.PremiumPrivilege_Image_5, MyResources.PremiumPrivilege_Label_5),
                new ImageWithTitle(MyResources.PremiumPrivilege_Image_6, MyResources.PremiumPrivilege_Label_6)
            });

            // Initialize topbar title
            Header = MyResources.Premium_Title;

            // Set view type
            ViewType = typeof (Views.Profile.PremiumView);
        }

        #endregion

        /// <summary>
        /// The web client of the host the page was opened for.
        /// </summary>
        protected garriTra.Models.Session.IClient Client => Host?.Client;

        #region Private Properties

        /// <summary>
        /// Holds the payment view model while a payment is in progress, and null otherwise.
        /// </summary>
        private PaymentViewModel _paymentViewModel;

        private ObservableCollection<ImageWithTitle> _premiumPrivileges;

        private RelayCommand _upgradePremiumCommand;

        private string _upgradePremiumDisplay;

        private UserGroup _userGroup;

        #endregion

        #region Public Properties

        /// <summary>
        /// Data to be displayed on the UpgradePremiumButton
        /// </summary>
        public string UpgradePremiumDisplay
        {
            get
            {
                return _upgradePremiumDisplay;
            }
            set
            {
                Set(() => UpgradePremiumDisplay, ref _upgradePremiumDisplay, value);
            }
        }

        public UserGroup UserGroup
        {
            get
            {
                return _userGroup;
            }
            set
            {
                // Set returns true only when the value actually changed, so the command's enabled
                // state is re-evaluated only on a real group change.
                if (Set(() => UserGroup, ref _userGroup, value))
                {
                    // Check Begin/On to prevent any possible deadlock
                    DispatcherHelper.CheckBeginInvokeOnUI(() => UpgradePremiumCommand.RaiseCanExecuteChanged());
                }
            }
        }

        public ObservableCollection<ImageWithTitle> PremiumPrivileges
        {
            get
            {
                return _premiumPrivileges;
            }
            set
            {
                Set(() => PremiumPrivileges, ref _premiumPrivileges, value);
            }
        }

        public PaymentViewModel PaymentViewModel
        {
            get
            {
                return _paymentViewModel;
            }
            set
            {
                Set(() => PaymentViewModel, ref _paymentViewModel, value);
            }
        }

        public RelayCommand UpgradePremiumCommand
        {
            get
            {
                // Created on first access and cached, so every binding shares one command
                // instance.
                return _upgradePremiumCommand ?? (
                    _upgradePremiumCommand = new RelayCommand(
                        () =>
                        {
                            // Each execution builds a new, already open payment view model,
                            // replacing any previous one.
                            PaymentViewModel = new PaymentViewModel(ThisViewModel, Client) { IsOpen = true };
                        },
                        () =>
                        {
                            // Cannot upgrade
                            return UserGroup != UserGroup.Enterprise;
                        })
                    );
            }
        }

        #endregion

        #region Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override async void InitializeViewModel()
        {
            // The group is refreshed before the handler is attached, so the upgrade event is
            // subscribed only after the first refresh completes.
            await InitializeUserGroup();

            Client.PremiumUpgraded += PremiumUpgraded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FinalizeViewModel()
        {
            // Detaches the handler added in InitializeViewModel, so this page stops reacting to
            // upgrades after it is finalized.
            Client.PremiumUpgraded -= PremiumUpgraded;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void PremiumUpgraded(object sender, EventArgs<UserModel> e)
        {
            // The group is reloaded first, so the button label and enabled state reflect the
            // upgraded account.
            await InitializeUserGroup();

            // Hide PaymentView
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // PaymentViewModel is null when the payment view was never opened from this page
                // or was already cleared.
                if (PaymentViewModel != null)
                {
                    // IsOpen is cleared on the existing instance before the reference is dropped,
                    // so whatever is bound to it sees the close.
                    PaymentViewModel.IsOpen = false;
                    PaymentViewModel = null;
                }
                ((MyiSlideViewModel) ThisViewModel).IsWebBrowserOpen = false;
            });

            // We will present a message box to inform the user
            await
                DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                    ControlsResources.PaidSuccessfully, UserModelHelper.GetStatusString(Client.User),
                    MessageDialogStyle.Affirmative, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async Task InitializeUserGroup()
        {
            // Passes AfterUserInitialization to the message helper together with the
            // wait-for-result message, so the group update is handled through that helper call.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                AfterUserInitialization, MyResources.Message_WaitForResult, MessageDialogStyle.Affirmative, null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AfterUserInitialization()
        {
            var user = Client.User;
            // When no user is signed in, both UserGroup and the button label keep their previous
            // values.
            if (user == null)
            {
                return;
            }

            // UserGroup is assigned before the switch, so the command's enabled state updates even
            // for a group the switch does not handle.
            UserGroup = user.Group;
            // Example: a Premium user gets the renew label; a group other than these three leaves
            // the current label unchanged.
            switch (user.Group)
            {
                case UserGroup.Free:
                    UpgradePremiumDisplay = MyResources.Upgrade_UpgradeNow;
                    break;
                case UserGroup.Premium:
                    UpgradePremiumDisplay = MyResources.Upgrade_Renew;
                    break;
                case UserGroup.Enterprise:
                    UpgradePremiumDisplay = MyResources.Upgrade_Enterprise;
                    break;
            }
        }

        #endregion
    }
}
