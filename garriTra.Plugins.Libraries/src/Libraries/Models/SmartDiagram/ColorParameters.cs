/*
 * Immutable color settings read by ColorBinding: Type picks which color of each shape is set
 * (fill, line or text), AccentOffset is added to a theme color's scheme index modulo 16, and
 * BrightnessOffset moves a theme color's brightness that fraction of the way toward 1.
 */
using System.Collections.Generic;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class ColorParameters : ShapesParameters, IColorParameters
    {
        private readonly ColorFormatKind _type;
        public ColorFormatKind Type => _type;

        private readonly int _accentOffset;
        public int AccentOffset => _accentOffset;

        private readonly double _brightnessOffset;
        public double BrightnessOffset => _brightnessOffset;

        private readonly double _tintAndShadeOffset;
        public double TintAndShadeOffset => _tintAndShadeOffset;

        public ColorParameters(List<string> shapeNames, ColorFormatKind type, int accentOffset, double brightnessOffset, double tintAndShadeOffset) : base(shapeNames)
        {
            _type = type;
            _accentOffset = accentOffset;
            _brightnessOffset = brightnessOffset;
            _tintAndShadeOffset = tintAndShadeOffset;
        }
    }
}
