/*
 * List of subscriptions plus the id of the current one and an upgrade button, deserialized through
 * the marked constructor.
 */
using garriTra.Models.Session;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class SubscriptionsModel : ISubscriptions
    {
        [JsonConstructor]
        public SubscriptionsModel(string currentId, ObservableCollection<SubscriptionModel> items,
            UpgradeButtonModel upgradeButton)
        {
            CurrentId = currentId;
            Items = items;
            UpgradeButton = upgradeButton;
        }

        public string CurrentId { get; }

        public IEnumerable<ISubscription> Items { get; }

        public ISubscription GetCurrent()
        {
            // Returns the first item whose Id matches CurrentId, or null when Items is null or
            // nothing matches; if two items share that id, the earlier one wins.
            return Items?.FirstOrDefault(o => o.Id == CurrentId);
        }

        public IUpgradeButton UpgradeButton { get; }

        protected bool Equals(SubscriptionsModel other)
        {
            // Item comparison is order-sensitive and uses each item's Equals, so for
            // SubscriptionModel only Id and dates matter; UpgradeButton is not compared.
            return string.Equals(CurrentId, other.CurrentId) && Items.SequenceEqual(other.Items);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((SubscriptionsModel) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return ((CurrentId != null ? CurrentId.GetHashCode() : 0) * 397) ^ (Items != null ? Items.GetHashCode() : 0);
            }
        }
    }
}
