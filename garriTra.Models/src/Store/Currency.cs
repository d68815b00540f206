/*
 * Currencies are serialized as the uppercase codes "CNY" and "USD"; Cny is the zero default.
 * ITracker uses this type for checkouts and purchases.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Store
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum Currency
    {
        [EnumMember(Value = "CNY")]
        Cny,
        [EnumMember(Value = "USD")]
        Usd
    }
}
