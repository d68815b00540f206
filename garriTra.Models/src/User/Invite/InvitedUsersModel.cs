/*
 * Groups the list of invited users with two counts. All three values are fixed by the constructor,
 * because the setters are private and nothing in the class calls them.
 */
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace garriTra.Models.User.Invite
{
    public class InvitedUsersModel : ViewModelBase
    {
        private int _invitedCount;

        private ObservableCollection<InvitedUserModel> _invitedUsers;

        private int _premiumCount;

        /// <summary>
        /// Assigns the fields directly, so no change notification fires for these first values.
        /// Json.NET, finding only this constructor, builds the object through it.
        /// </summary>
        public InvitedUsersModel(int invitedCount, ObservableCollection<InvitedUserModel> invitedUsers, int premiumCount)
        {
            _invitedCount = invitedCount;
            _invitedUsers = invitedUsers;
            _premiumCount = premiumCount;
        }

        /// <summary>
        /// Read from the JSON key "users". The two counts have no attribute, so they keep their
        /// property names as keys.
        /// </summary>
        [JsonProperty("users")]
        public ObservableCollection<InvitedUserModel> InvitedUsers
        {
            get => _invitedUsers;
            private set => Set(() => InvitedUsers, ref _invitedUsers, value);
        }

        public int InvitedCount
        {
            get => _invitedCount;
            private set => Set(() => InvitedCount, ref _invitedCount, value);
        }

        public int PremiumCount
        {
            get => _premiumCount;
            private set => Set(() => PremiumCount, ref _premiumCount, value);
        }
    }
}
