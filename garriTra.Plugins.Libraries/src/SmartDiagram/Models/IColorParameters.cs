/*
 * Color settings for the named shapes: the targeted color kind, plus accent, brightness and
 * tint-and-shade offsets.
 */
namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IColorParameters : IShapesParameters, IParameters
    {
        ColorFormatKind Type { get; }

        int AccentOffset { get; }

        double BrightnessOffset { get; }

        double TintAndShadeOffset { get; }
    }
}
