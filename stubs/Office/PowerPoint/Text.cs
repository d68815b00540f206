// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): text frames, text
// ranges, fonts and paragraph formats, as this tree uses them.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface TextFrame
    {
        TextRange TextRange { get; }
        MsoTriState HasText { get; }
        PpAutoSize AutoSize { get; set; }
        MsoTriState WordWrap { get; set; }
        MsoTextOrientation Orientation { get; set; }
        float MarginLeft { get; set; }
        float MarginRight { get; set; }
        float MarginTop { get; set; }
        float MarginBottom { get; set; }
        void DeleteText();
    }

    public interface TextRange : IEnumerable
    {
        string Text { get; set; }
        int Start { get; }
        int Length { get; }
        int Count { get; }
        int IndentLevel { get; set; }
        Font Font { get; }
        ParagraphFormat ParagraphFormat { get; }
        float BoundLeft { get; }
        float BoundTop { get; }
        float BoundWidth { get; }
        float BoundHeight { get; }
        TextRange Paragraphs(int Start = -1, int Length = -1);
        TextRange Runs(int Start = -1, int Length = -1);
        TextRange Lines(int Start = -1, int Length = -1);
        TextRange Words(int Start = -1, int Length = -1);
        TextRange Characters(int Start = -1, int Length = -1);
        TextRange InsertAfter(string NewText = "");
        TextRange InsertBefore(string NewText = "");
        TextRange Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse);
        TextRange Paste();
        void Select();
        void Delete();
        void Copy();
    }

    public interface Font
    {
        string Name { get; set; }
        string NameFarEast { get; set; }
        string NameAscii { get; set; }
        string NameOther { get; set; }
        string NameComplexScript { get; set; }
        float Size { get; set; }
        MsoTriState Bold { get; set; }
        MsoTriState Italic { get; set; }
        MsoTriState Underline { get; set; }
        MsoTriState Shadow { get; set; }
        ColorFormat Color { get; }
    }

    public interface ParagraphFormat
    {
        PpParagraphAlignment Alignment { get; set; }
        float SpaceWithin { get; set; }
        float SpaceBefore { get; set; }
        float SpaceAfter { get; set; }
        MsoTriState LineRuleWithin { get; set; }
    }

    public enum PpParagraphAlignment
    {
        ppAlignmentMixed = -2,
        ppAlignLeft = 1,
        ppAlignCenter = 2,
        ppAlignRight = 3,
        ppAlignJustify = 4,
        ppAlignDistribute = 5,
        ppAlignThaiDistribute = 6,
        ppAlignJustifyLow = 7,
    }
}
