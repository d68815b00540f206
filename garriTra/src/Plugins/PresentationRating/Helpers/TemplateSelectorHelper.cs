/*
 * Declares two immutable records, one nested in the other, whose properties Newtonsoft.Json reads
 * and writes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Plugins.PresentationRating.Helpers
{
    /// <summary>
    /// The property: target attaches each JsonConverter to the generated property, not the
    /// constructor parameter, so Newtonsoft uses it for both timestamps.
    /// </summary>
    public record RatingDataTrackModel(
        [property: JsonConverter(typeof(garriTra.Models.Converters.JsonTimestampDateTimeConverter))] DateTime CreatedTime,
        [property: JsonConverter(typeof(garriTra.Models.Converters.JsonTimestampDateTimeConverter))] DateTime ModifiedTime,
        string RevisionNumber,
        int TotalEditingTime,
        PresentationInformation PresentationInformation,
        Dictionary<string, bool> RatingDetail);

    /// <summary>
    /// Nested under RatingDataTrackModel; the counts are plain ints with no range checks.
    /// </summary>
    public record PresentationInformation(
        int Slides,
        int Paragraphs,
        int Words,
        string PresentationFormat,
        string Font,
        string Author);
}
