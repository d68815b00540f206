/*
 * Backs the invite flyout: initialization shows an affirmative message dialog and hands the helper
 * a delegate that queues data loading on the UI dispatcher. The loader fetches the invited users
 * through the web client and stores them in a bindable property for the view.
 */
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using MahApps.Metro.Controls.Dialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using garriTra.Client.Web;
using garriTra.Controls.Models;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Client.Properties;
using garriTra.Models.User.Invite;
using garriTra.Models.Plugin;

namespace garriTra.Client.ViewModels.Profile
{
	/// <summary>
	/// 邀请ViewModel
	/// </summary>
	public class MyInviteViewModel : MetroFuncFlyoutModel
	{
		/// <summary>
		/// 初始化<see cref="MyInviteViewModel"/>
		/// </summary>
		public MyInviteViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel) : base(dialogCoordinator, host, viewModel)
		{
			this.Header = Resources.MyInvite_Title;
			this.ViewType = typeof(Views.Profile.MyInviteView);
		}

		/// <summary>
		/// 邀请
		/// </summary>
		private InvitedUsersModel invitedUsersModel;

		/// <summary>
		/// 邀请
		/// </summary>
		public InvitedUsersModel InvitedUsersModel
		{
			get { return invitedUsersModel; }
			// MvvmLight's Set raises PropertyChanged only when the value changes, so the view
			// refreshes once InitData assigns the result.
			set { Set(() => InvitedUsersModel, ref invitedUsersModel, value); }
		}

		public override async void InitializeViewModel()
		{
			await this.ShowMessageAsync();
		}

		public override void FinalizeViewModel()
		{

		}

		private async Task DisplayInvitedUsers()
		{
			// InitData is async void, so this dispatcher operation ends at its first await, before
			// the invited users arrive.
			await GalaSoft.MvvmLight.Threading.DispatcherHelper.RunAsync(new Action(this.InitData));
		}

		private async Task ShowMessageAsync()
		{
			await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
				this.DialogCoordinator,
				this.ThisViewModel,
				this.DisplayInvitedUsers,
				Resources.MyFavoriteRight_Warn,
				MessageDialogStyle.Affirmative,
				null);
		}

		private async void InitData()
		{
			// The cast requires Client to be the web client; any other type throws
			// InvalidCastException here.
			garriTra.Models.User.Invite.InvitedUsersModel invitedUsersModel = await ((garriTra.Client.Web.Client)this.Client).GetInvitedUsers();
			this.InvitedUsersModel = invitedUsersModel;
		}
	}
}
