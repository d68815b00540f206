using System.Collections.Generic;

namespace garriTra.Models.Session
{
    /// <summary>
    /// All subscriptions of a user plus the id of the current one.
    /// </summary>
    public interface ISubscriptions
    {
        /// <summary>
        /// All subscriptions
        /// </summary>
        IEnumerable<ISubscription> Items { get; }

        /// <summary>
        /// Current subscription id
        /// </summary>
        string CurrentId { get; }

        /// <summary>
        /// UpgradeButton
        /// </summary>
        IUpgradeButton UpgradeButton { get; }

        /// <summary>
        /// Get current subscription
        /// </summary>
        /// <returns>The current subscription</returns>
        ISubscription GetCurrent();
    }
}
