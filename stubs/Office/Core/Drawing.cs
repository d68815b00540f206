// Stand-in for Office.Core (part of the Office interop assemblies): the shared drawing types reached
// through SmartArt nodes, text fills and theme fonts (LineFormat, GradientStops, SmartArt, OfficeTheme,
// ThemeFontScheme), as this tree uses them. Office.Core's own Shape and ShapeRange are left out: most
// callers import both namespaces and mean PowerPoint's Shape/ShapeRange, so a SmartArt node's shapes
// are handed out as PowerPoint's ShapeRange.
using System.Collections;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Core
{
    public interface GradientStops : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        GradientStop this[int Index] { get; }
        void Insert(int RGB, float Position, float Transparency = 0, int Index = -1);
        void Delete(int Index = -1);
    }

    public interface GradientStop
    {
        ColorFormat Color { get; }
        float Position { get; set; }
        float Transparency { get; set; }
    }

    public interface LineFormat
    {
        ColorFormat ForeColor { get; }
        ColorFormat BackColor { get; }
        MsoTriState Visible { get; set; }
        float Weight { get; set; }
        float Transparency { get; set; }
    }

    public interface SmartArt
    {
        SmartArtNodes AllNodes { get; }
        SmartArtNodes Nodes { get; }
    }

    public interface SmartArtNodes : IEnumerable
    {
        int Count { get; }
        SmartArtNode Item(object Index);
    }

    public interface SmartArtNode
    {
        Microsoft.Office.Interop.PowerPoint.ShapeRange Shapes { get; }
        TextFrame2 TextFrame2 { get; }
        int Level { get; }
    }

    public interface OfficeTheme
    {
        ThemeColorScheme ThemeColorScheme { get; }
        ThemeFontScheme ThemeFontScheme { get; }
    }

    public interface ThemeFontScheme
    {
        ThemeFonts MajorFont { get; }
        ThemeFonts MinorFont { get; }
        void Load(string FileName);
        void Save(string FileName);
    }

    public interface ThemeFonts : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        ThemeFont this[MsoFontLanguageIndex Index] { get; }
        ThemeFont Item(MsoFontLanguageIndex Index);
    }

    public interface ThemeFont
    {
        string Name { get; set; }
    }
}
