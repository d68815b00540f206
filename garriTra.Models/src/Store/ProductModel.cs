/*
 * Product entry for a store view, bound to the UI through MvvmLight's ViewModelBase: each setter
 * calls Set, which writes the backing field, raises PropertyChanged only when the value differs,
 * and returns whether it did. Properties marked DataMember are the serialized part, filled from
 * JSON; the unmarked ones in the second region are derived or picked in the UI. Two setters
 * cascade: Discount recomputes IsDiscountVisible and DiscountDisplay, and QuantityRange resets
 * SelectedQuantity.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Models.Converters;
using garriTra.Models.Properties;
using Newtonsoft.Json;

namespace garriTra.Models.Store
{
    /// <summary>
    /// With DataContract on the class, both the data contract serializers and Json.NET take only
    /// DataMember properties, so SelectedQuantity and the display properties are never written out
    /// or read in.
    /// </summary>
    [DataContract]
    public class ProductModel : ViewModelBase
    {
        /// <summary>
        /// Defaults apply until JSON sets the members: the discount shows and one unit is chosen;
        /// QuantityRange, when given and not empty, replaces the 1.
        /// </summary>
        public ProductModel()
        {
            IsDiscountVisible = true;
            SelectedQuantity = 1;
        }

        #region Json Properties

        [DataMember]
        public int Id
        {
            get { return _id; }
            set { Set(() => Id, ref _id, value); }
        }

        [DataMember]
        public bool IsSelected
        {
            get { return _isSelected; }
            set { Set(() => IsSelected, ref _isSelected, value); }
        }

        [DataMember]
        public string Title
        {
            get { return _title; }
            set { Set(() => Title, ref _title, value); }
        }

        [DataMember]
        public string Description
        {
            get { return _description; }
            set { Set(() => Description, ref _description, value); }
        }

        [DataMember]
        public string Logo
        {
            get { return _logo; }
            set { Set(() => Logo, ref _logo, value); }
        }

        [DataMember]
        public string MoreLink
        {
            get { return _moreLink; }
            set { Set(() => MoreLink, ref _moreLink, value); }
        }

        [DataMember]
        public double OriginalPrice
        {
            get { return _originalPrice; }
            set { Set(() => OriginalPrice, ref _originalPrice, value); }
        }

        [DataMember]
        public double DiscountPrice
        {
            get { return _discountPrice; }
            set { Set(() => DiscountPrice, ref _discountPrice, value); }
        }

        [DataMember]
        public double Discount
        {
            get { return _discount; }
            set
            {
                // The derived values are refreshed only when Set reports a change; a Discount of 0
                // matches the field default, so it leaves IsDiscountVisible true from the
                // constructor and DiscountDisplay unset.
                if (Set(() => Discount, ref _discount, value))
                {
                    // 如果是1折或没有折扣(原价)时不需要显示倒计时以及折扣
                    IsDiscountVisible = value < 1;

                    // 折扣系数: 中文版为9折为0.9, 英文为1折为0.9
                    var discountFactor = System.Globalization.CultureInfo.CurrentUICulture.Name == ProductStoreCountryCode.Chinese ? (1 - Discount)*100 : Discount*10;
                    // The factor depends on the UI culture at the moment Discount is set: with
                    // Discount 0.1, a Chinese culture gives (1 - 0.1) * 100, about 90, and any
                    // other gives 0.1 * 10 = 1; a later culture change does not recompute it.
                    DiscountDisplay = string.Format(Resources.Payment_Discount, discountFactor);
                }
            }
        }

        /// <summary>
        /// The JSON value is read through TimeStampToDateTimeConverter; the property can stay null
        /// when no expiration is given.
        /// </summary>
        [DataMember]
        [JsonConverter(typeof(TimeStampToDateTimeConverter))]
        public DateTime? DiscountExpiration
        {
            get { return _discountExpiration; }
            set { Set(() => DiscountExpiration, ref _discountExpiration, value); }
        }
        
        [DataMember]
        public PaymentPeriodType Period
        {
            get { return _period; }
            set { Set(() => Period, ref _period, value); }
        }

        [DataMember]
        public int Duration
        {
            get { return _duration; }
            set { Set(() => Duration, ref _duration, value); }
        }

        [DataMember]
        public Currency Currency
        {
            get { return _currency; }
            set { Set(() => Currency, ref _currency, value); }
        }

        [DataMember]
        public ObservableCollection<int> QuantityRange
        {
            get { return _quantityRange; }
            set
            {
                // On a changed range the first entry becomes the selection, e.g. [3, 6, 12]
                // selects 3; an empty range leaves SelectedQuantity as it was.
                if (Set(() => QuantityRange, ref _quantityRange, value))
                {
                    if (value.Count > 0)
                        SelectedQuantity = value[0];
                }
            }
        }
        
        [DataMember]
        public string Tip
        {
            get { return _tip; }
            set { Set(() => Tip, ref _tip, value); }
        }
        #endregion

        #region Not Jeson Properties

        /// <summary>
        /// 已选择的数量
        /// </summary>
        public int SelectedQuantity
        {
            get { return _selectedQuantity; }
            set { Set(() => SelectedQuantity, ref _selectedQuantity, value); }
        }

        /// <summary>
        /// 折扣显示(91折 或 9.1折)
        /// </summary>
        public string DiscountDisplay
        {
            get { return _discountDisplay; }
            set { Set(() => DiscountDisplay, ref _discountDisplay, value); }
        }

        /// <summary>
        /// 价格显示(156元)
        /// </summary>
        public string PriceDisplay
        {
            get { return _priceDisplay; }
            set { Set(() => PriceDisplay, ref _priceDisplay, value); }
        }

        /// <summary>
        /// 是否折扣显示
        /// </summary>
        public bool IsDiscountVisible
        {
            get { return _isDiscountVisible; }
            set { Set(() => IsDiscountVisible, ref _isDiscountVisible, value); }
        }


        /// <summary>
        /// Backing fields, written only through Set in the setters above.
        /// </summary>
        private int _id;
        private bool _isSelected;
        private string _title;
        private string _description;
        private string _logo;
        private string _moreLink;
        private double _originalPrice;
        private double _discountPrice;
        private double _discount;
        private DateTime? _discountExpiration;
        private PaymentPeriodType _period;
        private int _duration;
        private Currency _currency;
        private ObservableCollection<int> _quantityRange;
        private string _tip;
        private int _selectedQuantity;
        private string _discountDisplay;
        private string _priceDisplay;
        private bool _isDiscountVisible;
        #endregion




    }
}
