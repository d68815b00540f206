/*
 * Groups the products, the payment methods and two links from one response. While it is being
 * built, it marks one product as selected: the one whose Id equals the default, or the first
 * product when none matches. The item and payment collections are stored as passed, so later edits
 * to them show through.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using garriTra.Models;
using garriTra.Models.Session;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ProductsModel : IProducts
    {
        private readonly string _copyrightNoticeLink;
        private readonly int _default;
        private readonly IEnumerable<IProduct> _items;
        private readonly IEnumerable<IPayment> _payments;
        private readonly string _premiumProtocolLink;

        /// <summary>
        /// Items must be a non-empty list. A null list makes FirstOrDefault throw
        /// ArgumentNullException, and an empty one makes First throw InvalidOperationException.
        /// Example: default 3 with ids 1 and 2 selects id 1, and with ids 2 and 3 it selects id 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public ProductsModel(int @default, 
            ObservableCollection<ProductModel> items,
            ObservableCollection<PaymentModel> payments,
            string premiumProtocolLink,
            string copyrightNoticeLink)
        {
            _default = @default;
            _items = items;
            _payments = payments;
            _premiumProtocolLink = premiumProtocolLink;
            _copyrightNoticeLink = copyrightNoticeLink;

            (Items.FirstOrDefault(x => x.Id == @default) ?? Items.First()).IsSelected = true;
        }

        public string CopyrightNoticeLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _copyrightNoticeLink;
        }

        public int Default
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _default;
        }

        public IEnumerable<IProduct> Items
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _items;
        }

        public IEnumerable<IPayment> Payments
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _payments;
        }

        public string PremiumProtocolLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _premiumProtocolLink;
        }
    }
}
