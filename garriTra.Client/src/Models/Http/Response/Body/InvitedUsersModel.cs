/*
 * Invited-user data: two counters, a list of InvitedUserModel entries and prompt lines.
 * Newtonsoft.Json fills it through the constructor, creating an ObservableCollection and a List
 * that are then exposed only as IEnumerable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class InvitedUsersModel : IInvitedUsers
    {
        /// <summary>
        /// The counts are stored as sent and are not checked against the number of items. A
        /// collection absent from the JSON arrives as null and leaves the matching property null.
        /// </summary>
        [JsonConstructor]
        public InvitedUsersModel(
            int invitedCount,
            int premiumCount,
            ObservableCollection<InvitedUserModel> items,
            List<string> prompt)
        {
            this.invitedCount = invitedCount;
            this.premiumCount = premiumCount;
            this.items = items;
            this.prompt = prompt;
        }

        private readonly int invitedCount;
        private readonly int premiumCount;
        private readonly IEnumerable<IInvitedUser> items;
        private readonly IEnumerable<string> prompt;
        public int InvitedCount
        {
            get { return invitedCount; }
        }

        public int PremiumCount
        {
            get { return premiumCount; }
        }

        public IEnumerable<IInvitedUser> Items
        {
            get { return items; }
        }

        public IEnumerable<string> Prompt
        {
            get { return prompt; }
        }
    }
}
