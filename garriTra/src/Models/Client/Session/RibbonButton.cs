/*
 * Describes one ribbon button as a JSON-bound record: positional members come through the
 * constructor, init-only extras are optional, and two lowercase aliases stay out of JSON.
 */
using garriTra.Models.Converters;
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace garriTra.Models.Client.Session;

/// <summary>
/// Image is serialized through JsonStringBitmapConverter instead of the default handling.
/// </summary>
public record RibbonButton(string Id, [property: JsonConverter(typeof(JsonStringBitmapConverter))] Bitmap Image, string Label, string Description, string ScreenTip, string SuperTip, Action Action)
{
    public LocalizedText Name { get; init; }

    public string Category { get; init; }

    /// <summary>
    /// Handed to the online manager's action handler when the button is clicked.
    /// </summary>
    public string Token { get; init; }

    public string Url { get; init; }

    /// <summary>
    /// Read-only alias of ScreenTip, excluded so JSON carries the value once.
    /// </summary>
    [JsonIgnore]
    public string Screentip => ScreenTip;

    [JsonIgnore]
    public string Supertip => SuperTip;

    public record LocalizedText(string En);
}
