/*
 * Represents one product from a response. Prices, texts, the discount and the allowed quantities
 * are stored as fixed values, and two bindable properties, SelectedQuantity and IsSelected, can
 * change later. Prices are divided by 100 when the object is built, and the first allowed quantity
 * becomes the initial selection. ProductsModel sets IsSelected on one product when it builds its
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using garriTra.Models;
using garriTra.Models.Session;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class ProductModel : BindableBase, IProduct
    {
        private readonly int _id;
        private readonly double _originalPrice;
        private readonly double _currentPrice;
        private readonly string _currency;
        private readonly string _title;
        private readonly string _description;
        private readonly string _tip;
        private readonly string _logo;
        private readonly int _duration;
        private readonly string _period;
        private readonly IDiscount _discount;
        private readonly IEnumerable<int> _quantityRange;
        private readonly string _moreLink;

        [MethodImpl(MethodImplOptions.NoInlining)]
        [JsonConstructor]
        public ProductModel(int id, double originalPrice, double currentPrice, string currency, string title, string description, 
            string tip, string logo, int duration, string period, DiscountModel discount, List<int> quantityRange, string moreLink)
        {
            _id = id;
            // Both prices are divided by 100 only here, so every read returns the already scaled
            // value. Example: 1999 becomes 19.99, held as a double, so the stored value may not be
            // exact.
            _originalPrice = originalPrice / 100d;
            _currentPrice = currentPrice / 100d;
            _currency = currency;
            _title = title;
            _description = description;
            _tip = tip;
            _logo = logo;
            _duration = duration;
            _period = period;
            _discount = discount;
            _quantityRange = quantityRange;
            _moreLink = moreLink;

            // The assignment goes through the property and so through SetProperty. An empty range
            // gives 0, while a null quantityRange makes FirstOrDefault throw
            // ArgumentNullException, so the JSON must supply the list.
            SelectedQuantity = quantityRange.FirstOrDefault();
        }

        public int Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _id;
        }

        public double OriginalPrice
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _originalPrice;
        }

        public double CurrentPrice
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _currentPrice;
        }

        public string Currency
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _currency;
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _title;
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _description;
        }

        public string Tip
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _tip;
        }

        public string Logo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _logo;
        }

        public int Duration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _duration;
        }

        public string Period
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _period;
        }

        public IDiscount Discount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _discount;
        }

        public IEnumerable<int> QuantityRange
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _quantityRange;
        }

        public string MoreLink
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _moreLink;
        }

        /// <summary>
        /// Mutable state outside the constructor. Prism's SetProperty raises PropertyChanged only
        /// when the new value differs from the stored one, so assigning the same quantity twice
        /// notifies only once.
        /// </summary>
        private int _selectedQuantity;

        public int SelectedQuantity
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _selectedQuantity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _selectedQuantity, value);
        }

        /// <summary>
        /// Nothing in this class keeps a single product selected. ProductsModel marks the initial
        /// one, and any later change is up to the code that sets the flag.
        /// </summary>
        private bool _isSelected;

        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _isSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _isSelected, value);
        }
    }
}
