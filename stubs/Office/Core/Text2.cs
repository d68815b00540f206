// Stand-in for Office.Core (part of the Office interop assemblies): TextFrame2, TextRange2, Font2 and
// ParagraphFormat2, as this tree uses them.
using System.Collections;

namespace Microsoft.Office.Core
{
    public interface TextFrame2
    {
        TextRange2 TextRange { get; }
        MsoTriState HasText { get; }
        MsoAutoSize AutoSize { get; set; }
        MsoTriState WordWrap { get; set; }
        MsoTextOrientation Orientation { get; set; }
        float MarginLeft { get; set; }
        float MarginRight { get; set; }
        float MarginTop { get; set; }
        float MarginBottom { get; set; }
        void DeleteText();
    }

    public interface TextRange2 : IEnumerable
    {
        string Text { get; set; }
        int Start { get; }
        int Length { get; }
        int Count { get; }
        Font2 Font { get; }
        ParagraphFormat2 ParagraphFormat { get; }
        // Characters is an indexed property in Office; C# callers reach it as get_Characters(start, length).
        TextRange2 get_Characters(int Start = -1, int Length = -1);
        TextRange2 Item(object Index);
        void Select();
    }

    public interface Font2
    {
        string Name { get; set; }
        string NameAscii { get; set; }
        string NameFarEast { get; set; }
        string NameComplexScript { get; set; }
        string NameOther { get; set; }
        float Size { get; set; }
        MsoTriState Bold { get; set; }
        MsoTriState Italic { get; set; }
        FillFormat Fill { get; }
    }

    public interface ParagraphFormat2
    {
        float SpaceWithin { get; set; }
        float SpaceBefore { get; set; }
        float SpaceAfter { get; set; }
    }

    public interface FillFormat
    {
        ColorFormat ForeColor { get; }
        ColorFormat BackColor { get; }
        MsoFillType Type { get; }
        MsoTriState Visible { get; set; }
        float Transparency { get; set; }
        GradientStops GradientStops { get; }
        void Solid();
    }

    public interface ColorFormat
    {
        int RGB { get; set; }
        MsoColorType Type { get; }
        MsoThemeColorIndex ObjectThemeColor { get; set; }
        float TintAndShade { get; set; }
        float Brightness { get; set; }
    }
}
