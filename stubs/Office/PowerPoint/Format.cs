// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): fill, line and
// colour formats, as this tree uses them.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares fill, line and colour formats as plain interfaces without COM attributes. Unlike
    /// the interop assembly's, only this tree's own classes can stand behind them.
    /// </summary>
    public interface ColorFormat
    {
        int RGB { get; set; }
        MsoColorType Type { get; }
        MsoThemeColorIndex ObjectThemeColor { get; set; }
        PpColorSchemeIndex SchemeColor { get; set; }
        float TintAndShade { get; set; }
        float Brightness { get; set; }
    }

    public enum PpColorSchemeIndex
    {
        ppSchemeColorMixed = -2,
        ppNotSchemeColor = 0,
        ppBackground = 1,
        ppForeground = 2,
        ppShadow = 3,
        ppTitle = 4,
        ppFill = 5,
        ppAccent1 = 6,
        ppAccent2 = 7,
        ppAccent3 = 8,
    }

    public interface FillFormat
    {
        ColorFormat ForeColor { get; }
        ColorFormat BackColor { get; }
        MsoFillType Type { get; }
        MsoTriState Visible { get; set; }
        float Transparency { get; set; }
        GradientStops GradientStops { get; }
        float GradientAngle { get; set; }
        MsoTriState RotateWithObject { get; set; }
        void Solid();
        void Background();
        void UserPicture(string PictureFile);
        void OneColorGradient(MsoGradientStyle Style, int Variant, float Degree);
        void TwoColorGradient(MsoGradientStyle Style, int Variant);
    }

    public interface LineFormat
    {
        ColorFormat ForeColor { get; }
        ColorFormat BackColor { get; }
        MsoTriState Visible { get; set; }
        float Weight { get; set; }
        float Transparency { get; set; }
    }
}
