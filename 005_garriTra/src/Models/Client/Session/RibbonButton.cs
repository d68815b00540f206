using garriTra.Models.Converters;
using Newtonsoft.Json;
using System;
using System.Drawing;

namespace garriTra.Models.Client.Session;

/// <summary>
/// Image is written to and read from JSON as a string through JsonStringBitmapConverter; Action has
/// no converter and is not expected to carry over the wire.
/// </summary>
public record RibbonButton(string Id, [property: JsonConverter(typeof(JsonStringBitmapConverter))] Bitmap Image, string Label, string Description, string ScreenTip, string SuperTip, Action Action)
{
}
