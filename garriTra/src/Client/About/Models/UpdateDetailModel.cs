using System;
using garriTra.Models.Converters;
using Newtonsoft.Json;

namespace garriTra.Client.About.Models
{
    /// <summary>
    /// One entry of an update package's notes: its version, release time (a Unix timestamp in the
    /// reply), and the lists of enhancements and fixes.
    /// </summary>
    public record UpdateDetailModel(string Version, [property: JsonConverter(typeof(JsonTimestampDateTimeConverter))] DateTime UpdateDateTime, string[] Enhancements, string[] Fixes);
}
