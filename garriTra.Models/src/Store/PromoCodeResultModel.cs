/*
 * Result for a promo code: the discounted price, the minutes it stays valid, its currency and the
 * product ids it applies to. Json.NET builds it through the marked constructor, matching parameter
 * names to JSON keys; the private setters keep it fixed afterwards.
 */
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;

namespace garriTra.Models.Store
{
    /// <summary>
    /// 优惠券对应的价格
    /// </summary>
    [DataContract]
    public class PromoCodeResultModel:ViewModelBase
    {
        /// <summary>
        /// Leaves Money and Time at 0 and ProductIds null.
        /// </summary>
        public PromoCodeResultModel()
        {
        }

        /// <summary>
        /// 初始化类型<see cref="PromoCodeResultModel"/>的新实例.
        /// </summary>
        [JsonConstructor]
        public PromoCodeResultModel(Currency currency, double money, ObservableCollection<int> productIds, int time)
        {
            Currency = currency;
            Money = money;
            // The collection is stored as passed, not copied.
            ProductIds = productIds;
            Time = time;
        }

        /// <summary>
        /// 优惠后的价格
        /// </summary>
        [DataMember]
        public double Money { get; private set; }

        /// <summary>
        /// 优惠券有效时间(分钟)
        /// </summary>
        [DataMember]
        public int Time { get; private set; }

        /// <summary>
        /// 优惠券适用币种
        /// </summary>
        [DataMember]
        public Currency Currency { get; private set; }

        /// <summary>
        /// 优惠券可购买的产品ids
        /// </summary>
        [DataMember]
        public ObservableCollection<int> ProductIds { get; private set; }

    }

}
