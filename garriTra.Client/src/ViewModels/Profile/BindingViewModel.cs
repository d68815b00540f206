/*
 * Backs the profile's account-binding panel. It holds the user's binding info, works out which
 * lists are visible, and routes four commands either to child flyout view models or to an embedded
 * web browser. Each child flyout is built once in the constructor and reused, and CurrentViewModel
 * is the one place that opens a flyout and closes the previous one. InitializeViewModel loads the
 * binding info and then subscribes to the client's BindingChanged event, which FinalizeViewModel
 * removes. Each change reloads the info, closes the open flyout and the browser, and reports
 * success.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using garriTra.Helpers.ComHelper;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Core;
using garriTra.Models.User.Info;
using garriTra.Client.Properties;
using garriTra.Client.ViewModels.Account;
using MahApps.Metro.Controls.Dialogs;
using BindingMethodModel = garriTra.Models.User.Info.BindingMethodModel;

namespace garriTra.Client.ViewModels.Profile
{
    public class BindingViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// These six flyouts are created once and kept for the view model's lifetime, so values set
        /// on them, such as OldUserName or UserName, stay until the next command overwrites them.
        /// </summary>
        private readonly ChangeBindingByEmailViewModel _changeBindingByEmailViewModel;
        private readonly ChangeBindingByPhoneViewModel _changeBindingByPhoneViewModel;
        private readonly NewBindingByEmailViewModel _newBindingByEmailViewModel;
        private readonly NewBindingByPhoneViewModel _newBindingByPhoneViewModel;
        private readonly ResetPasswordByEmailViewModel _resetPasswordByEmailViewModel;
        private readonly ResetPasswordByPhoneViewModel _resetPasswordByPhoneViewModel;

        /// <summary>
        /// The command fields are created on first access by their properties and then returned
        /// unchanged.
        /// </summary>
        private RelayCommand<BindingMethodModel> _addBindingCommand;
        private BindingInfoModel _bindingInfo;
        private RelayCommand<BindingMethodModel> _changeBindingCommand;
        private IMetroFuncFlyoutModel _currentViewModel;
        private bool _isSocialVisible;
        private bool _isSystemVisible;
        private RelayCommand<BindingMethodModel> _resetPasswordCommand;
        private RelayCommand<BindingMethodModel> _removeBindingCommand;

        public BindingViewModel(IDialogCoordinator dialogCoordinator, Models.Plugin.IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
        {
            Header = Resources.Binding_Title;
            ViewType = typeof (BindingView);

            _changeBindingByEmailViewModel = new ChangeBindingByEmailViewModel(dialogCoordinator, host, viewModel);
            _changeBindingByPhoneViewModel = new ChangeBindingByPhoneViewModel(dialogCoordinator, host, viewModel);
            _resetPasswordByEmailViewModel = new ResetPasswordByEmailViewModel(dialogCoordinator, host, viewModel);
            _resetPasswordByPhoneViewModel = new ResetPasswordByPhoneViewModel(dialogCoordinator, host, viewModel);
            _newBindingByEmailViewModel = new NewBindingByEmailViewModel(dialogCoordinator, host, viewModel);
            _newBindingByPhoneViewModel = new NewBindingByPhoneViewModel(dialogCoordinator, host, viewModel);
        }

        public BindingInfoModel BindingInfo
        {
            get { return _bindingInfo; }
            set
            {
                // Visibility is recomputed only when Set reports a real change, so assigning the
                // same instance again leaves both flags as they are.
                if (!Set(() => BindingInfo, ref _bindingInfo, value)) return;

                // A null info or a null list makes the comparison null > 0, which is false. A
                // System list with 2 entries gives true.
                IsSystemVisible = value?.System?.Count > 0; 
                IsSocialVisible = value?.Social?.Count > 0;
            }
        }

        public bool IsSocialVisible
        {
            get { return _isSocialVisible; }
            set { Set(() => IsSocialVisible, ref _isSocialVisible, value); }
        }

        public bool IsSystemVisible
        {
            get { return _isSystemVisible; }
            set { Set(() => IsSystemVisible, ref _isSystemVisible, value); }
        }

        public IMetroFuncFlyoutModel CurrentViewModel
        {
            get { return _currentViewModel; }
            set
            {
                // The old flyout is closed before the field changes. If the same flyout is
                // assigned again, it is closed here and reopened below, even though Set reports no
                // change.
                if (_currentViewModel != null) _currentViewModel.IsOpen = false;

                Set(() => CurrentViewModel, ref _currentViewModel, value);

                if (value != null) value.IsOpen = true;
            }
        }

        public RelayCommand<BindingMethodModel> AddBindingCommand
            => _addBindingCommand ?? (_addBindingCommand = new RelayCommand<BindingMethodModel>(o =>
            {
                // CanBind is checked before anything else, so an item that cannot be bound does
                // nothing.
                if (!o.CanBind) return;
#pragma warning disable CS0618
                switch (o.Type)
                {
                    case Models.User.Login.AccountType.Email:
                        CurrentViewModel = _newBindingByEmailViewModel;
                        break;
                    case Models.User.Login.AccountType.Phone:
                        CurrentViewModel = _newBindingByPhoneViewModel;
                        break;
                    default:
                        // For any other account type, the browser is opened only when
                        // ThisViewModel is a MyiSlideViewModel; otherwise the command does
                        // nothing.
                        var currentView = ThisViewModel as MyiSlideViewModel;
                        if (currentView == null) break;

                        currentView.IsWebBrowserOpen = true;
                        // The link to open is built by the web client from the item's Link value.
                        currentView.WebBrowserLink = ((Web.Client) Client).GetSocialLink(o.Link);
                        break;
                }
#pragma warning restore CS0618
            }));

        public RelayCommand<BindingMethodModel> ChangeBindingCommand
            => _changeBindingCommand ?? (_changeBindingCommand = new RelayCommand<BindingMethodModel>(o =>
            {
                // This is guarded by CanChangePassword rather than a separate flag. Account types
                // other than Email and Phone fall through the switch and open nothing.
                if (!o.CanChangePassword) return;
#pragma warning disable CS0618
                switch (o.Type)
                {
                    case Models.User.Login.AccountType.Email:
                        // The old login name is set before CurrentViewModel is assigned, so the
                        // flyout already holds it when it opens.
                        _changeBindingByEmailViewModel.OldUserName = o.LoginName;
                        CurrentViewModel = _changeBindingByEmailViewModel;
                        break;

                    case Models.User.Login.AccountType.Phone:
                        _changeBindingByPhoneViewModel.OldUserName = o.LoginName;
                        CurrentViewModel = _changeBindingByPhoneViewModel;
                        break;
                }
#pragma warning restore CS0618
            }));

        public RelayCommand<BindingMethodModel> ResetPasswordCommand
            => _resetPasswordCommand ?? (_resetPasswordCommand = new RelayCommand<BindingMethodModel>(o =>
            {
                if (!o.CanChangePassword) return;
#pragma warning disable CS0618
                switch (o.Type)
                {
                    case Models.User.Login.AccountType.Email:
                        // UserName is filled in before the flyout opens, in the same way as in
                        // ChangeBindingCommand.
                        _resetPasswordByEmailViewModel.UserName = o.LoginName;
                        CurrentViewModel = _resetPasswordByEmailViewModel;
                        break;
                    case Models.User.Login.AccountType.Phone:
                        _resetPasswordByPhoneViewModel.UserName = o.LoginName;
                        CurrentViewModel = _resetPasswordByPhoneViewModel;
                        break;
                }
#pragma warning restore CS0618
            }));

        public RelayCommand<BindingMethodModel> RemoveBindingCommand
            => _removeBindingCommand ?? (_removeBindingCommand = new RelayCommand<BindingMethodModel>(async o =>
            {
                // The whole unbinding flow is passed as a delegate to the helper's delegate
                // overload, the same form that RefreshBindingInfo uses.
                await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel, async () =>
                {
                    // Unbinding is allowed only if at least one System method can change its
                    // password or at least two Social methods can be unbound. For example, with
                    // zero password-capable System entries and exactly one unbindable Social
                    // entry, the warning is shown and nothing is removed.
                    if (!(BindingInfo.System.Count(systme => systme.CanChangePassword) >= 1 ||
                        BindingInfo.Social.Count(social => social.CanUnbind) >= 2))
                    {
                        await
                            DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                                Controls.Properties.Resources.lorneRix, Resources.Binding_MustKeepOneLoginMethod,
                                MessageDialogStyle.Affirmative);

                        return;
                    }

                    // Removal happens only when the user picks the affirmative button in the
                    // two-button confirmation.
                    if (MessageDialogResult.Affirmative ==
                        await
                            DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                                Controls.Properties.Resources.lorneRix, Resources.Binding_ConfirmUnbinding,
                                MessageDialogStyle.AffirmativeAndNegative))
                    {
                        // The binding is removed by the item's account type, not by its login
                        // name.
                        await ((Web.Client) Client).RemoveSocialBinding(o.Type);
                    }
                }, "", MessageDialogStyle.Affirmative);
            }));

        public override async void InitializeViewModel()
        {
            // Loading runs before the handler is attached, so a BindingChanged raised during the
            // first load is not handled here.
            await RefreshBindingInfo();

            Client.BindingChanged += OnBindingChanged;
        }

        public override void FinalizeViewModel()
        {
            // This must be paired with InitializeViewModel. While subscribed, the client's event
            // keeps this instance reachable and would keep triggering reloads and messages.
            Client.BindingChanged -= OnBindingChanged;
        }

        private async void OnBindingChanged(object sender, EventArgs e)
        {
            await RefreshBindingInfo();

            // The flyout is closed through InvokeHelper and then finalized. CurrentViewModel
            // itself still points to it, so the next assignment sets its IsOpen to false again
            // before opening the new one.
            if (CurrentViewModel != null) InvokeHelper.InvokeSetProperty(CurrentViewModel, "IsOpen", false, true);
            CurrentViewModel?.FinalizeViewModel();

            ((MyiSlideViewModel)ThisViewModel).IsWebBrowserOpen = false;

            // The success message is shown only after the reload and the closing steps have been
            // awaited.
            await
                DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                    Controls.Properties.Resources.lorneRix, Controls.Properties.Resources.ModifiedSuccessfully,
                    MessageDialogStyle.Affirmative);
        }

        /// <summary>
        /// Both InitializeViewModel and OnBindingChanged await this, so each of them finishes
        /// loading before its later steps run.
        /// </summary>
        public async Task RefreshBindingInfo()
        {
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(DialogCoordinator, ThisViewModel,
                LoadBindingInfoOnDispatcherAsync, "", MessageDialogStyle.Affirmative);
        }

        private async Task LoadBindingInfoOnDispatcherAsync()
        {
            // The info is fetched first and only the assignment is sent to the dispatcher, so the
            // property-changed notifications and the visibility flags are raised on the UI thread.
            var bindingInfo = await ((Web.Client) Client).GetBindingInfo();
            await DispatcherHelper.RunAsync(() => BindingInfo = bindingInfo);
        }

        /// <summary>
        /// This is async void on purpose, because DispatcherHelper.RunAsync takes an Action. As a
        /// result, a Task that runs it through the dispatcher can complete before GetBindingInfo
        /// returns, and its errors are not observed. LoadBindingInfoOnDispatcherAsync therefore
        /// awaits GetBindingInfo itself.
        /// </summary>
        private async void LoadBindingInfo()
        {
            BindingInfo = await ((Web.Client) Client).GetBindingInfo();
        }
    }
}
