/*
 * Hosts a flyout that switches between four child flyout models created in the constructor,
 * opening the selected child and closing the previous one. On initialization it selects a child,
 * copies the current user's id, name, avatar, account and permission into bindable properties, and
 * subscribes to the client's user-change event so these values stay current. The same event also
 * shows or hides the invitation and enterprise children and sets their headers. Opening the
 * embedded web browser resizes the host window to a fixed size and starts client message
 * listening. Closing the browser restores the saved size and stops listening, and
 * FinalizeViewModel undoes the subscription, the selection and the browser state.
 */
namespace garriTra.Client.ViewModels.Profile {
    using garriTra.Controls.Models;
    using DryIoc;
    using garriTra.Helpers.ThreadingHelper;
    using garriTra.Helpers.WindowHelper;
    using IoC;
    using garriTra.Models.Event;
    using garriTra.Models.Helpers;
    using garriTra.Models.Plugin;
    using garriTra.Models.Session;
    using Properties;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public class MyiSlideViewModel : MetroFlyoutModel {
        /// <summary>
        /// Window size used while the web browser is open, 800 by 600.
        /// </summary>
        private static readonly Size CDefaultWebWindowSize = new Size(800, 600);

        private readonly IClient _client;
        private IMetroFlyoutModel _currentViewModel;
        private bool _isWebBrowserBusy;
        private bool _isWebBrowserOpen;
        private IAccount _userAccount;
        private IUrlIcon _userAvatar;
        private string _userId;
        private string _username;
        private BitmapSource _userPermissionIcon;
        private string _userPermissionDisplay;
        private string _webBrowserLink;
        private ObservableCollection<IMetroFlyoutModel> _viewModels;
        private Window _window;
        /// <summary>
        /// Window size saved when the browser opens; null if no window was resolved at that moment.
        /// </summary>
        private Size? _originalWindowSize;

        private readonly ProfileViewModel _profileViewModel;
        private readonly AccountsViewModel _accountsViewModel;
        private readonly InvitationViewModel _invitationViewModel;
        private readonly EnterpriseViewModel _enterpriseViewModel;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MyiSlideViewModel(IContainer container, IClient client) : base((IMetroDialogModel)null) {
            _client = client;
            Header = Resources.MyiSlide_Title;
            ViewType = typeof(Views.Profile.MyiSlideView);

            // Assigning inside the initializer lets the readonly fields keep the same instances
            // after SetDisplay removes them from the collection, so they can be added back later.
            ViewModels = new ObservableCollection<IMetroFlyoutModel>(new IMetroFlyoutModel[] {
                _profileViewModel = container.New<ProfileViewModel, IMetroDialogModel>(this),
                _accountsViewModel = container.New<AccountsViewModel, IMetroDialogModel>(this),
                _invitationViewModel = container.New<InvitationViewModel, IMetroDialogModel>(this),
                _enterpriseViewModel = container.New<EnterpriseViewModel, IMetroDialogModel>(this)
            });
        }

        public ObservableCollection<IMetroFlyoutModel> ViewModels {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _viewModels; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _viewModels, value); }
        }

        public IMetroFlyoutModel CurrentViewModel {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _currentViewModel; }
            // Setting the same instance does nothing; otherwise the old child is closed before the
            // change is raised and the new one is opened after. Setting null only closes the
            // current child.
            [MethodImpl(MethodImplOptions.NoInlining)] set {
                if (_currentViewModel == value)
                    return;

                if (_currentViewModel != null)
                    _currentViewModel.IsOpen = false;

                _currentViewModel = value;
                RaisePropertyChanged(nameof(CurrentViewModel));

                if (value != null)
                    value.IsOpen = true;
            }
        }

        public ProfileViewModel ProfileViewModel {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _profileViewModel; }
        }

        public AccountsViewModel AccountsViewModel {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _accountsViewModel; }
        }

        public InvitationViewModel InvitationViewModel {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _invitationViewModel; }
        }

        public EnterpriseViewModel EnterpriseViewModel {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _enterpriseViewModel; }
        }

        public string UserId {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _userId; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _userId, value); }
        }

        public string Username {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _username; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _username, value); }
        }

        public IUrlIcon UserAvatar {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _userAvatar; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _userAvatar, value); }
        }

        public IAccount UserAccount {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _userAccount; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _userAccount, value); }
        }

        public BitmapSource UserPermissionIcon {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _userPermissionIcon; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _userPermissionIcon, value); }
        }

        public string UserPermissionDisplay {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _userPermissionDisplay; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _userPermissionDisplay, value); }
        }

        public bool IsWebBrowserOpen {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _isWebBrowserOpen; }
            [MethodImpl(MethodImplOptions.NoInlining)] set {
                // SetProperty returns false when the value is unchanged, so a repeated set neither
                // saves the size again nor starts or stops listening twice. For example, opening
                // while the window is 1024 by 768 saves that size and shrinks the window to 800 by
                // 600, and closing restores 1024 by 768.
                if (!SetProperty(ref _isWebBrowserOpen, value))
                    return;
                if (value) {
                    _originalWindowSize = _window?.GetWindowSize();
                    _window?.RestoreWindowSize(CDefaultWebWindowSize);

                    _client.StartListenMessage();
                    return;
                }
                // With no saved size, the window is left as it is and only the listening stops.
                if (_originalWindowSize != null)
                    _window?.RestoreWindowSize(_originalWindowSize.Value);

                _client.StopListenMessage();
            }
        }

        public bool IsWebBrowserBusy {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _isWebBrowserBusy; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _isWebBrowserBusy, value); }
        }

        public string WebBrowserLink {
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _webBrowserLink; }
            [MethodImpl(MethodImplOptions.NoInlining)] set { SetProperty(ref _webBrowserLink, value); }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void InitializeViewModel() {
            base.InitializeViewModel();
            // An existing selection survives re-initialization; otherwise the first child is
            // chosen, or null if the collection is empty.
            if (_currentViewModel == null) {
                CurrentViewModel = ViewModels.FirstOrDefault();
            }
            // Fills the user properties before subscribing, so the view shows values without
            // waiting for a change event.
            OnUserChanged();
            ((Web.Client)_client).UserChanged += ClientOnUserChanged;
            // The window is resolved only here, so browser resizing before initialization has no
            // window to act on.
            _window = Window.GetWindow(ThisViewModel.GetRadWindow());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void FinalizeViewModel() {
            ((Web.Client)_client).UserChanged -= ClientOnUserChanged;
            // Closes the open child and, through the setter of IsWebBrowserOpen below, restores
            // the window size and stops listening if the browser was open.
            CurrentViewModel = null;
            IsWebBrowserOpen = false;
            base.FinalizeViewModel();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClientOnUserChanged(object sender, PropertyChangedEventArgs<IUser> args) {
            OnUserChanged();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnUserChanged() {
            // The updates are handed to DispatcherHelper.CheckBeginInvokeOnUi because they touch
            // bound properties and the ObservableCollection, and the change event may be raised on
            // another thread.
            DispatcherHelper.CheckBeginInvokeOnUi(() => {
                var user = ((Web.Client)_client).User;
                // A null user leaves the previously shown values in place.
                if (user == null)
                    return;

                UserId = user.Id;
                Username = user.Profile.Name;
                UserAvatar = user.Profile.Avatar;
                UserAccount = user.Account;
                UserPermissionIcon = user.GetPermissionBitmapSource(_client);
                UserPermissionDisplay = user.GetStatusString();

                // A child is shown only when its button exists and IsVisible is true, so a missing
                // Buttons object hides both children. A null Content falls back to the resource
                // title.
                SetDisplay(EnterpriseViewModel, user.Buttons?.EnterpriseButton?.IsVisible == true, user.Buttons?.EnterpriseButton?.Content ?? Resources.Enterprise_Title);
                SetDisplay(InvitationViewModel, user.Buttons?.InviteButton?.IsVisible == true, user.Buttons?.InviteButton?.Content ?? Resources.Invite_Title);
            });
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetDisplay(MetroFlyoutModel viewModel, bool isVisible, string header) {
            // The Contains checks keep each child in the collection at most once. A re-added child
            // goes to the end, so the order can differ from the constructor's order.
            if (isVisible) {
                if (!ViewModels.Contains(viewModel))
                    ViewModels.Add(viewModel);
            } else {
                if (ViewModels.Contains(viewModel))
                    ViewModels.Remove(viewModel);
            }
            // The header is updated even when the child is hidden, so it is already current if the
            // child is shown again.
            viewModel.Header = header;
        }
    }
}
