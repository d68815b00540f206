/*
 * Color parameters for shapes: the colored part as a ColorFormatKind, an integer accent offset,
 * and brightness and tint-and-shade offsets as doubles.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IColorParameters : IShapesParameters, IParameters
    {
        ColorFormatKind Type { get; }
        int AccentOffset { get; }
        double BrightnessOffset { get; }
        double TintAndShadeOffset { get; }
    }
}
