/*
 * Backs a profile flyout that shows the signed-in user's name, avatar, subscriptions, privileges
 * and upgrade and redeem buttons, and lets the user rename themselves, choose a new avatar, or
 * open a payment or license dialog. InitializeViewModel fills the bindable properties through
 * RefreshUser and subscribes to the client's UserChanged event, so later user changes run the same
 * refresh. FinalizeViewModel removes that subscription and closes any open child dialogs, so the
 * two calls are meant to come in pairs. Name and avatar edits both go through DoUpdateUserAsync,
 * which passes null for whichever value is not being changed. Payment and license view models are
 * built on demand from the DryIoc container, and at most one of each is kept.
 */
namespace garriTra.Client.ViewModels.Profile
{
    using garriTra.Client.Web;
    using garriTra.Controls.Helpers.DialogCoordinatorHelper;
    using garriTra.Controls.Models;
    using garriTra.Controls.Properties;
    using garriTra.Helpers.ImageHelper;
    using garriTra.Helpers.ThreadingHelper;
    using garriTra.IoC;
    using garriTra.Models.Event;
    using garriTra.Models.Plugin;
    using garriTra.Models.Session;
    using Prism.Commands;
    using System;
    using System.Collections.ObjectModel;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading.Tasks;
    using Client = Web.Client;
    using Resources = Client.Properties.Resources;

    /// <summary>
    /// Flyout view model whose view is ProfileView. The constructor only stores its dependencies,
    /// so every bound property stays at its default until InitializeViewModel runs.
    /// </summary>
    public class ProfileViewModel : MetroFlyoutModel
    {
        /// <summary>
        /// Held as IClient but cast to the concrete Client wherever User, UserChanged or
        /// UpdateUserProfile is used. A client of any other IClient type would make those casts
        /// throw InvalidCastException.
        /// </summary>
        private readonly IClient m_client;
        /// <summary>
        /// Used only to build a fresh PaymentViewModel or LicenseViewModel each time the upgrade or
        /// redeem command runs.
        /// </summary>
        private readonly DryIoc.IContainer m_dryIocContainer;

        private IUrlIcon m_avatar;

        private DelegateCommand m_cancelUserNameCommand;

        private DelegateCommand m_chooseAvatarCommand;

        private ISubscription m_currentSubscription;

        private DelegateCommand m_editUserNameCommand;

        private bool m_IsUsernameEditable;

        private LicenseViewModel m_licenseViewModel;

        /// <summary>
        /// Snapshot of Username taken when editing starts. CancelUserNameCommand restores the name
        /// from it.
        /// </summary>
        private string m_lockedUserName;

        /// <summary>
        /// The payment dialog that is currently kept, or null. The upgrade command replaces it, and
        /// FinalizeViewModel closes it.
        /// </summary>
        private PaymentViewModel m_paymentViewModel;

        private IPrivileges m_privileges;

        private IButton m_redeemButton;

        private DelegateCommand m_redeemLicenseCommand;

        private DelegateCommand m_saveUserNameCommand;

        private ObservableCollection<ISubscription> m_subscriptions;

        private IUpgradeButton m_upgradeButton;

        private DelegateCommand m_upgradePremiumCommand;

        private string m_username;

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ProfileViewModel(IMetroDialogModel  viewModel, IClient client, DryIoc.IContainer container) : base(viewModel)
        {
            this.Header =
                Resources.Profile_Title;
            this.ViewType =
                typeof(Views.Profile.ProfileView);

            this.m_client = client;
            this.m_dryIocContainer = container;
        }

        /// <summary>
        /// While editing, this holds the unsaved text that SaveUserNameCommand sends to the client.
        /// </summary>
        public string Username
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_username;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_username,
                    value);
            }
        }

        public IUrlIcon Avatar
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_avatar;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_avatar,
                    value);
            }
        }

        public bool IsUsernameEditable
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_IsUsernameEditable;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_IsUsernameEditable,
                    value);
            }
        }

        public IUpgradeButton UpgradeButton
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_upgradeButton;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                // The setter returns early when SetProperty reports no change, so the payment
                // dialog header is only rewritten on a real change.
                if (!this.SetProperty(
                    ref this.m_upgradeButton,
                    value))
                {
                    return;
                }
                // Keeps an open payment dialog's header in step with the button. The header
                // becomes null when the new button is null.
                if (this.PaymentViewModel != null)
                {
                    this.PaymentViewModel.Header =
                        value?.Content;
                }
            }
        }

        public IButton RedeemButton
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_redeemButton;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_redeemButton,
                    value);
            }
        }

        public IPrivileges Privileges
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_privileges;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_privileges,
                    value);
            }
        }

        public ISubscription CurrentSubscription
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_currentSubscription;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_currentSubscription,
                    value);
            }
        }

        public ObservableCollection<ISubscription> Subscriptions
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_subscriptions;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_subscriptions,
                    value);
            }
        }

        public PaymentViewModel PaymentViewModel
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_paymentViewModel;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_paymentViewModel,
                    value);
            }
        }

        public LicenseViewModel LicenseViewModel
        {
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_licenseViewModel;
            }
            [System.Runtime.CompilerServices.MethodImpl(
                System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.SetProperty(
                    ref this.m_licenseViewModel,
                    value);
            }
        }

        /// <summary>
        /// The current name is saved before editing is switched on, so cancel can go back to it.
        /// For example, if the name is "Ann" and the user types "Bob" and then cancels, Username
        /// becomes "Ann" again.
        /// </summary>
        public DelegateCommand EditUserNameCommand =>
            this.m_editUserNameCommand ??
            (this.m_editUserNameCommand =
            new DelegateCommand(
                () =>
                {
                    this.m_lockedUserName =
                        this.Username;
                    this.IsUsernameEditable =
                        true;
                }));

        public DelegateCommand CancelUserNameCommand =>
            this.m_cancelUserNameCommand ??
            (this.m_cancelUserNameCommand =
            new DelegateCommand(
                () =>
                {
                    this.Username =
                        this.m_lockedUserName;
                    this.IsUsernameEditable =
                        false;
                }));

        /// <summary>
        /// Editing is switched off before the await, so the field is locked while the update runs.
        /// Only the name is sent; the avatar argument is null.
        /// </summary>
        public DelegateCommand SaveUserNameCommand =>
            this.m_saveUserNameCommand ??
            (this.m_saveUserNameCommand =
            new DelegateCommand(
                async () =>
                {
                    this.IsUsernameEditable =
                        false;

                    await
                        this.DoUpdateUserAsync(
                            this.Username,
                            null);
                }));

        /// <summary>
        /// The chosen image is loaded, turned into a 128 by 128 thumbnail with the UniformToFill
        /// stretch mode, encoded as PNG and then as Base64, and sent as the avatar only.
        /// </summary>
        public DelegateCommand ChooseAvatarCommand =>
            this.m_chooseAvatarCommand ??
            (this.m_chooseAvatarCommand =
            new DelegateCommand(
                async () =>
                {
                    var openFileDialog =
                        new System.Windows.Forms.OpenFileDialog()
                        {
                            Multiselect = false,
                            Filter = Resources.Profile_AvatarFilter,
                        };
                    // A cancelled or closed dialog leaves the profile unchanged and sends nothing.
                    if (openFileDialog.ShowDialog() !=
                        System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    using (var originBitmap =
                            System.Drawing.Image.FromFile(
                                openFileDialog.FileName))
                    using (var bitmap =
                        BitmapHelper.GenerateThumbnail(
                            originBitmap,
                            128,
                            128,
                            Stretch.UniformToFill))
                    {
                        using (var imageStream =
                            new MemoryStream())
                        {
                            bitmap.Save(
                                imageStream,
                                ImageFormat.Png);
                            // ToArray copies only the bytes that were written, whatever the stream
                            // position is. The username argument is null, so only the avatar is
                            // sent.
                            var avatarString =
                                Convert.ToBase64String(
                                    imageStream.ToArray());

                            // The await sits inside the using blocks, so the stream and both
                            // bitmaps are disposed only after the update has finished.
                            await
                                this.DoUpdateUserAsync(
                                    null,
                                    avatarString);
                        }
                    }
                }));

        /// <summary>
        /// Closes the license dialog but keeps its instance. Any previous payment dialog is closed
        /// and dropped, and a new one is built with ThisViewModel as its dialog model. It takes its
        /// header from the upgrade button's content, is opened, and is then published through the
        /// property.
        /// </summary>
        public DelegateCommand UpgradePremiumCommand =>
            this.m_upgradePremiumCommand ??
            (this.m_upgradePremiumCommand =
            new DelegateCommand(
                () =>
                {
                    if (this.m_licenseViewModel != null)
                    {
                        this.m_licenseViewModel.IsOpen =
                            false;
                    }

                    if (this.m_paymentViewModel != null)
                    {
                        this.m_paymentViewModel.IsOpen =
                            false;
                        // Writing the field instead of the property raises no change notification
                        // here. The PaymentViewModel assignment below raises it once for the new
                        // instance.
                        this.m_paymentViewModel =
                            null;
                    }

                    var paymentViewModel =
                        this.m_dryIocContainer
                        .New<PaymentViewModel, IMetroDialogModel>(
                            this.ThisViewModel);
                    // Set explicitly because the UpgradeButton setter only updates a dialog that
                    // is already assigned to PaymentViewModel.
                    paymentViewModel.Header =
                        this
                        .UpgradeButton
                        ?.Content;
                    paymentViewModel.IsOpen =
                        true;

                    this.PaymentViewModel =
                        paymentViewModel;
                }));

        /// <summary>
        /// Mirrors the upgrade command with the roles swapped. The payment dialog is closed but
        /// kept, while any earlier license dialog is closed, dropped and replaced by a newly built
        /// one that is opened before it is published.
        /// </summary>
        public DelegateCommand RedeemLicenseCommand =>
            this.m_redeemLicenseCommand ??
            (this.m_redeemLicenseCommand =
            new DelegateCommand(
                () =>
                {
                    if (this.m_paymentViewModel != null)
                    {
                        this.m_paymentViewModel.IsOpen =
                            false;
                    }

                    if (this.m_licenseViewModel != null)
                    {
                        this.m_licenseViewModel.IsOpen =
                            false;
                        // As in the upgrade command, the field is cleared without notification.
                        // The LicenseViewModel assignment below announces the replacement.
                        this.m_licenseViewModel =
                            null;
                    }

                    var licenseViewModel =
                        this.m_dryIocContainer
                        .New<LicenseViewModel, IMetroDialogModel>(
                            this.ThisViewModel);
                    licenseViewModel.IsOpen =
                        true;

                    this.LicenseViewModel =
                        licenseViewModel;
                }));

        /// <summary>
        /// Refreshes before subscribing, so the flyout shows the current user right away and later
        /// changes arrive through Client_UserChanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void InitializeViewModel()
        {
            this.RefreshUser();

            ((Client)this.m_client).UserChanged +=
                this.Client_UserChanged;
        }

        /// <summary>
        /// Unsubscribes first, so no refresh can start while the flyout is being torn down, then
        /// closes any child dialogs that are still open.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void FinalizeViewModel()
        {
            ((Client)this.m_client).UserChanged -=
                this.Client_UserChanged;

            if (this.PaymentViewModel !=
                null)
            {
                this.PaymentViewModel.IsOpen =
                    false;
            }

            if (this.LicenseViewModel !=
                null)
            {
                this.LicenseViewModel.IsOpen =
                    false;
            }

            // This pairs with the StartListenMessage call that DoUpdateUserAsync makes after a
            // successful update.
            this.m_client.StopListenMessage();

            base.FinalizeViewModel();
        }

        /// <summary>
        /// Hands the work to ShowSimpleMessageAsync as a lambda, together with the text "fail to
        /// update user profile". Inside the lambda, the profile update, the restart of message
        /// listening and the success alert run in that order. If the update throws, the later two
        /// steps do not run.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async Task DoUpdateUserAsync(
            string username,
            string avatarString)
        {
            await
                this
                .DialogCoordinator
                .ShowSimpleMessageAsync(
                    this.ThisViewModel,
                    async () =>
                    {
                        // A null argument stands for the value this call does not change. The save
                        // command sends only the name, and the avatar command sends only the
                        // Base64 image.
                        await
                            ((Client)this.m_client)
                            .UpdateUserProfile(
                                username,
                                avatarString);

                        this.m_client.StartListenMessage();

                        // The success alert uses the lorneRix and SavedSuccessfully resources and
                        // is reached only after the update has completed.
                        await
                            this.DialogCoordinator
                            .ShowAlertAsync(
                                this.ThisViewModel,
                                garriTra.Controls.Properties.Resources.lorneRix,
                                garriTra.Controls.Properties.Resources.SavedSuccessfully);
                    },
                    "fail to update user profile");
        }

        /// <summary>
        /// Ignores the event data and re-reads the whole user from the client.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Client_UserChanged(
            object sender,
            PropertyChangedEventArgs<IUser>  e)
        {
            this.RefreshUser();
        }

        /// <summary>
        /// Reads the user on the calling thread and returns early when there is none, leaving the
        /// previously shown values in place. All property assignments are then passed to
        /// DispatcherHelper.CheckBeginInvokeOnUi, so bindings are updated from the UI dispatcher.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RefreshUser()
        {
            var user =
                ((Client)this.m_client).User;
            if (user == null)
            {
                return;
            }

            DispatcherHelper
                .CheckBeginInvokeOnUi(
                    () =>
                    {
                        this.Username =
                            user.Profile.Name;
                        this.Avatar =
                            user.Profile.Avatar;
                        this.CurrentSubscription =
                            user.Subscriptions.GetCurrent();
                        // A new collection is built on every refresh rather than editing the old
                        // one. Bound lists are therefore rebound as a whole instead of receiving
                        // per-item changes.
                        this.Subscriptions =
                            new ObservableCollection<ISubscription>(
                                user.Subscriptions.Items);
                        // Setting this through the property also updates the header of an open
                        // payment dialog when the button changes.
                        this.UpgradeButton =
                            user.Subscriptions.UpgradeButton;
                        this.RedeemButton =
                            user.Buttons.RedeemButton;
                        this.Privileges =
                            user.Privileges;
                    });
        }
    }
}
