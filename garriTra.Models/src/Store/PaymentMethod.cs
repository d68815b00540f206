/*
 * Payment methods are serialized as lowercase strings, so WeChatPay becomes "wechatpay" and PayPal
 * becomes "paypal". Alipay is the zero default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Store
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum PaymentMethod
    {
        [EnumMember(Value = "alipay")]
        Alipay,
        [EnumMember(Value = "wechatpay")]
        WeChatPay,
        [EnumMember(Value = "paypal")]
        PayPal,
        [EnumMember(Value = "creditcard")]
        CreditCard,
    }
}
