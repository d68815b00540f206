/*
 * An immutable payment link result carrying the link, price, payment mode and currency.
 */
using Newtonsoft.Json;
using System;

namespace garriTra.Models.Store
{
    public class PaymentUrlModel
    {
        private readonly string _link;
        private readonly double _price;
        private readonly PaymentMode _type;
        private readonly Currency _currency;
        /// <summary>
        /// The properties have no setters, so Json.NET can fill this object only through this
        /// constructor, pairing each parameter with the JSON property of the same name.
        /// </summary>
        [JsonConstructor]
        public PaymentUrlModel(string link, double price, PaymentMode type, Currency currency)
        {
            _link = link;
            _price = price;
            _type = type;
            _currency = currency;
        }

        public string Link
        {
            get
            {
                return _link;
            }
        }

        public double Price
        {
            get
            {
                return _price;
            }
        }

        /// <summary>
        /// Typed as PaymentMode, not the PaymentMethod used by the request and payment models.
        /// </summary>
        public PaymentMode Type
        {
            get
            {
                return _type;
            }
        }

        public Currency Currency
        {
            get
            {
                return _currency;
            }
        }
    }
}
