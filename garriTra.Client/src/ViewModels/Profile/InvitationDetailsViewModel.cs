/*
 * Backs a flyout that shows the current user's invited users, fetching them through the client
 * once the base model calls InitializeViewModelAsync and exposing them on InvitedUsers for the
 * view to read.
 */
using System;
using System.Threading.Tasks;

using garriTra.Client.Helpers;
using garriTra.Client.Models.Http.Response.Body;
using garriTra.Core;
using garriTra.Models.Plugin;
using garriTra.Controls.Models;
using garriTra.Models.Session;

using Prism.Commands;

namespace garriTra.Client.ViewModels.Profile
{
    public class InvitationDetailsViewModel : garriTra.Controls.Models.MetroFlyoutModel
    {
        #region Fields

        /// <summary>
        /// Assigned once in the constructor and only used to hand to ClientHelper when loading
        /// invited users.
        /// </summary>
        private readonly IClient _client;

        #endregion

        #region .ctor

        /// <param name="viewModel">The ViewModel whose lifecycle shows a child element in flyout.</param>
        public InvitationDetailsViewModel(IMetroDialogModel viewModel, IClient client)
            : base(viewModel)
        {
            base.Header = Properties.Resources.MyInvite_Title;
            // Tells the flyout base which view to create for this model.
            base.ViewType = typeof(Views.Profile.InvitationDetailsView);

            _client = client;
        }

        #endregion

        #region Properties

        private InvitedUsersModel invitedUsers;
        public InvitedUsersModel InvitedUsers
        {
            get { return this.invitedUsers; }
            set { SetProperty(ref this.invitedUsers, value); }
        }

        #endregion

        #region Public functions

        public async override Task InitializeViewModelAsync()
        {
            // Awaited, so initialization completes only after InvitedUsers is assigned; an
            // exception from the fetch reaches the caller of InitializeViewModelAsync.
            await GetInvitedUsers();
        }

        /// <summary>
        /// Nothing is torn down here.
        /// </summary>
        public override void FinalizeViewModel()
        {
        }

        #endregion
        #region Private functions

        private async Task GetInvitedUsers()
        {
            this.InvitedUsers = await ClientHelper.GetInvitedUsers(_client);
        }

        #endregion
    }
}
