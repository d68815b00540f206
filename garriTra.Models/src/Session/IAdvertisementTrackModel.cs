/*
 * Describes a tracked advertisement event as an id plus a click or close action, for JSON
 * exchange.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Session
{
    public interface IAdvertisementTrackModel
    {
        int Id { get; }
        AdvertisementActionKind Action { get;  }
    }
    /// <summary>
    /// Json.NET writes this enum as its EnumMember string, so Close serializes as "close" rather
    /// than 1.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AdvertisementActionKind
    {
        [EnumMember(Value = "click")]
        Click = 0,
        [EnumMember(Value = "close")]
        Close = 1,
    }
}
