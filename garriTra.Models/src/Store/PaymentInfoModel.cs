/*
 * Holds the store's payment data for binding: the available payment methods, the products and a
 * premium protocol link. Each is exposed through a property that raises change notifications via
 * MvvmLight's Set when it is replaced. Json.NET builds the object through the marked constructor.
 */
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Models.Store
{
    public class PaymentInfoModel: ViewModelBase
    {
        private ObservableCollection<PaymentModel> _payments;
        public ObservableCollection<ProductModel> Products
        {
            get
            {
                return _products;
            }
            private set
            {
                Set(() => Products, ref _products, value);
            }
        }
        public ObservableCollection<PaymentModel> Payments
        {
            get
            {
                return _payments;
            }
            private set
            {
                Set(() => Payments, ref _payments, value);
            }
        }
        public string PremiumProtocolLink
        {
            get
            {
                return _premiumProtocolLink;
            }
            private set
            {
                Set(() => PremiumProtocolLink, ref _premiumProtocolLink, value);
            }
        }
        ObservableCollection<ProductModel> _products;
        string _premiumProtocolLink;
        /// <summary>
        /// The constructor writes the backing fields directly, so no PropertyChanged events fire
        /// during construction. Json.NET matches its parameter names to JSON property names.
        /// </summary>
        [JsonConstructor]
        public PaymentInfoModel(ObservableCollection<PaymentModel> payments, string premiumProtocolLink, ObservableCollection<ProductModel> products)
        {
            _payments = payments;
            _premiumProtocolLink = premiumProtocolLink;
            _products = products;
        }
    }
}
