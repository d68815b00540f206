/*
 * Defines the tracking action kinds and a tracking record that pairs an int id with one action.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace garriTra.Models.Session
{
    /// <summary>
    /// StringEnumConverter with EnumMember makes each action travel in JSON as its lowercase
    /// string, so Click becomes "click".
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum TrackActionKind
    {
        [EnumMember(Value = "show")]
        Show,
        [EnumMember(Value = "view")]
        View,
        [EnumMember(Value = "click")]
        Click,
        [EnumMember(Value = "close")]
        Close,
        [EnumMember(Value = "notice")]
        Notice,
        [EnumMember(Value = "mechanism")]
        Mechanism,
        [EnumMember(Value = "pause")]
        Pause,
    }

    public interface ITrackModel
    {
        int Id { get; }
        TrackActionKind Action { get; }
    }
}
