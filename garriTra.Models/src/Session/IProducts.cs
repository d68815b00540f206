using System.Collections.Generic;

namespace garriTra.Models.Session
{
    /// <summary>
    /// Product list with payment methods and the premium agreement link.
    /// </summary>
    public interface IProducts
    {
        /// <summary>
        /// Default selected product
        /// </summary>
        int Default { get; }

        /// <summary>
        /// Items
        /// </summary>
        IEnumerable<IProduct> Items { get; }

        /// <summary>
        /// Payments
        /// </summary>
        IEnumerable<IPayment> Payments { get; }

        /// <summary>
        /// Premium protocol link
        /// </summary>
        string PremiumProtocolLink { get; }
    }
}
