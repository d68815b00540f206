/*
 * Drives a welcome dialog that shows a page with a background image, title and description taken
 * from the app's resources, can open an embedded guides view, and offers a login action that
 * closes the dialog. Login state is read from the client when the view model initializes. It is
 * then kept current through the client's UserChanged event, which is attached in
 * InitializeViewModel and detached in FinalizeViewModel. The dialog opening and each command click
 * are reported to the client's tracker when one is set.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using garriTra.Client.Properties;
using garriTra.Helpers.ImageHelper;
using garriTra.Models.Event;
using garriTra.Models.Report;
using garriTra.Models.Session;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace garriTra.Client.ViewModels
{
	public class WelcomeViewModel : MetroDialogModel
	{
		private readonly IClient _client;

		private GuidesViewModel _guidesViewModel;
		private bool _isLoggedIn;
		private bool _isViewGuidesButtonVisible;
		private bool _isViewGuidesVisible;
		private IMvxCommand _loginCommand;
		private IMvxCommand _viewGuidesCommand;

		private readonly WelcomePageModel _welcomePageModel;

		/// <summary>
		/// The guides view model is built through MvvmCross IoC and given this dialog as its
		/// parent; the guides button starts visible, so LastBackgroundImageVisible starts false.
		/// </summary>
		public WelcomeViewModel(IClient client)
		{
			_client = client;
			Header = Resources.Welcome_WindowTitle;
			_welcomePageModel = new WelcomePageModel(
				Resources.Welcome_Page,
				Resources.Welcome_Title,
				Resources.Welcome_Description
			);

			_guidesViewModel = Mvx.IoCProvider.IoCConstruct<GuidesViewModel>();
			_guidesViewModel.ParentViewModel = this;
			_isViewGuidesButtonVisible = true;
		}

		public bool IsViewGuidesVisible
		{
			get => _isViewGuidesVisible;
			set => SetProperty(ref _isViewGuidesVisible, value);
		}

		public bool IsViewGuidesButtonVisible
		{
			get => _isViewGuidesButtonVisible;
			set
			{
				SetProperty(ref _isViewGuidesButtonVisible, value);
				// LastBackgroundImageVisible is derived from this flag and has no setter, so its
				// change must be raised here or bindings to it would not refresh.
				RaisePropertyChanged(nameof(LastBackgroundImageVisible));
			}
		}


		public bool LastBackgroundImageVisible => !_isViewGuidesButtonVisible;

		public WelcomePageModel WelcomePageModel => _welcomePageModel;

		public GuidesViewModel GuidesViewModel
		{
			get => _guidesViewModel;
			set => SetProperty(ref _guidesViewModel, value);
		}

		public bool IsLoggedIn
		{
			get => _isLoggedIn;
			set => SetProperty(ref _isLoggedIn, value);
		}


		/// <summary>
		/// Created once on first access; each run resets the guides to Page1 before making them
		/// visible.
		/// </summary>
		public IMvxCommand ViewGuidesCommand =>
			_viewGuidesCommand ?? (_viewGuidesCommand = new MvxCommand(() =>
			{
				_guidesViewModel.NavigateTo(Guides.Page1);
				IsViewGuidesVisible = true;
				_client.Tracker?.TrackEvent(EventCategory.Ribbon, EventAction.Click, nameof(ViewGuidesCommand));
			}));

		public IMvxCommand LoginCommand =>
			_loginCommand ?? (_loginCommand = new MvxAsyncCommand(
				async () =>
				{
					// Login is skipped when a user is already present, but the click is still
					// tracked and the dialog still closes.
					if (!IsLoggedIn)
						await _client.Login();
					_client.Tracker?.TrackEvent(EventCategory.Ribbon, EventAction.Click, nameof(LoginCommand));
					await Mvx.IoCProvider.Resolve<IMvxNavigationService>().Close(this);
				}
			));

		public override async Task InitializeViewModel()
		{
			await base.InitializeViewModel();

			IsLoggedIn = _client.User != null;

			// Removing the handler before adding it keeps a repeated initialization from attaching
			// it twice.
			_client.UserChanged -= OnUserChanged;
			_client.UserChanged += OnUserChanged;

			_client.Tracker?.TrackEvent(EventCategory.Ribbon, EventAction.Open);
		}

		public override Task FinalizeViewModel()
		{
			_client.UserChanged -= OnUserChanged;
			return base.FinalizeViewModel();
		}

		private void OnUserChanged(object o, PropertyChangedEventArgs<IUser> p)
		{
			IsLoggedIn = p.NewValue != null;
		}
	}

	public class WelcomePageModel
	{
		private readonly BitmapSource _backgroundImage;
		private readonly string _description;
		private readonly string _title;

		/// <summary>
		/// The bitmap is converted to a BitmapSource once, here, so the getter returns the same
		/// instance on every call.
		/// </summary>
		public WelcomePageModel(Bitmap backgroundImage, string title, string description)
		{
			_title = title;
			_description = description;
			_backgroundImage = BitmapHelper.ToBitmapSource(backgroundImage);
		}

		public BitmapSource BackgroundImage => _backgroundImage;

		public string Title => _title;

		public string Description => _description;
	}
}
