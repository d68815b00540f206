// Stand-in for PowerPoint's interop assembly: in-memory text of a shape (one string, one font and
// one paragraph format per text frame) and the TextFrame/TextRange views on it, PowerPoint's and
// Office.Core's (TextFrame2/TextRange2).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>The text of a shape. Paragraphs end with "\r" as in PowerPoint.</summary>
    public class TextStore
    {
        internal readonly ShapeImpl Owner;
        internal string Value = string.Empty;
        internal readonly FontImpl FontImpl;
        internal readonly ParagraphFormatImpl ParagraphImpl = new ParagraphFormatImpl();
        /// <summary>
        /// Levels are keyed by 1-based paragraph number and are not moved when the text changes. If
        /// a paragraph is inserted before a levelled one, the level stays with the number and so
        /// lands on a different paragraph. In PowerPoint the level belongs to the paragraph itself.
        /// </summary>
        internal readonly Dictionary<int, int> IndentLevels = new Dictionary<int, int>();
        internal PpAutoSize AutoSize = PpAutoSize.ppAutoSizeShapeToFitText;
        internal bool TextToFitShape;
        internal MsoTriState WordWrap = MsoTriState.msoTrue;
        internal MsoTextOrientation Orientation = MsoTextOrientation.msoTextOrientationHorizontal;
        internal float MarginLeft = 7.2f, MarginRight = 7.2f, MarginTop = 3.6f, MarginBottom = 3.6f;

        internal TextStore(ShapeImpl owner, string font, float size, int rgb)
        {
            Owner = owner;
            FontImpl = new FontImpl(this) { Name = font, Size = size };
            FontImpl.ColorImpl.RGB = rgb;
        }

        internal TextStore Clone(ShapeImpl owner)
        {
            var copy = new TextStore(owner, FontImpl.Name, FontImpl.Size, FontImpl.ColorImpl.RGB) { Value = Value };
            CopyFormatTo(copy);
            foreach (var level in IndentLevels)
            {
                copy.IndentLevels[level.Key] = level.Value;
            }
            copy.AutoSize = AutoSize;
            copy.TextToFitShape = TextToFitShape;
            copy.WordWrap = WordWrap;
            copy.Orientation = Orientation;
            copy.MarginLeft = MarginLeft;
            copy.MarginRight = MarginRight;
            copy.MarginTop = MarginTop;
            copy.MarginBottom = MarginBottom;
            return copy;
        }

        internal void CopyFormatTo(TextStore other)
        {
            FontImpl.CopyTo(other.FontImpl);
            ParagraphImpl.CopyTo(other.ParagraphImpl);
        }

        /// <summary>Spans (start, length) of the pieces of a part of the text, split by a unit.</summary>
        internal static List<(int Start, int Length)> Split(string text, int from, int len, TextUnit unit)
        {
            var spans = new List<(int, int)>();
            var end = from + len;
            if (unit == TextUnit.Whole)
            {
                spans.Add((from, len));
                return spans;
            }
            if (unit == TextUnit.Character)
            {
                for (var i = from; i < end; i++)
                {
                    spans.Add((i, 1));
                }
                return spans;
            }
            var start = from;
            for (var i = from; i < end; i++)
            {
                var c = text[i];
                bool cut;
                switch (unit)
                {
                    case TextUnit.Word:
                        cut = c == ' ' && (i + 1 >= end || text[i + 1] != ' ') || c == '\r' || c == '\v';
                        break;
                    case TextUnit.Line:
                        // Lines break only at "\r" and at line breaks ("\v"), with no wrapping. A
                        // long paragraph that PowerPoint wraps onto three lines counts as one line
                        // here, and BoundHeight follows this count.
                        cut = c == '\r' || c == '\v';
                        break;
                    default:
                        cut = c == '\r';
                        break;
                }
                if (cut)
                {
                    spans.Add((start, i + 1 - start));
                    start = i + 1;
                }
            }
            if (start < end || spans.Count == 0)
            {
                spans.Add((start, end - start));
            }
            return spans;
        }
    }

    internal enum TextUnit
    {
        Whole,
        Paragraph,
        Line,
        Word,
        Character,
        Run,
    }

    /// <summary>What TextFrame and TextFrame2 read and write alike on a shape's text.</summary>
    public abstract class TextFrameBase
    {
        private protected readonly TextStore _store;

        private protected TextFrameBase(TextStore store)
        {
            _store = store;
        }

        public MsoTriState HasText => _store.Value.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public MsoTriState WordWrap
        {
            get => _store.WordWrap;
            set => _store.WordWrap = value;
        }

        public MsoTextOrientation Orientation
        {
            get => _store.Orientation;
            set => _store.Orientation = value;
        }

        public float MarginLeft
        {
            get => _store.MarginLeft;
            set => _store.MarginLeft = value;
        }

        public float MarginRight
        {
            get => _store.MarginRight;
            set => _store.MarginRight = value;
        }

        public float MarginTop
        {
            get => _store.MarginTop;
            set => _store.MarginTop = value;
        }

        public float MarginBottom
        {
            get => _store.MarginBottom;
            set => _store.MarginBottom = value;
        }

        public void DeleteText() => _store.Value = string.Empty;
    }

    public class TextFrameImpl : TextFrameBase, TextFrame
    {
        internal TextFrameImpl(TextStore store) : base(store)
        {
        }

        public TextRange TextRange => new TextRangeImpl(_store, 0, _store.Value.Length, TextUnit.Whole);

        public PpAutoSize AutoSize
        {
            get => _store.AutoSize;
            set
            {
                _store.AutoSize = value;
                _store.TextToFitShape = false;
            }
        }
    }

    /// <summary>
    /// A part of a shape's text. A range got from Paragraphs/Lines/Words/Characters/Runs counts and
    /// enumerates those pieces.
    /// </summary>
    public class TextRangeImpl : TextRange
    {
        internal readonly TextStore Store;
        internal readonly int From;
        internal int Len;
        private readonly TextUnit _unit;

        internal TextRangeImpl(TextStore store, int from, int len, TextUnit unit)
        {
            Store = store;
            From = Math.Max(0, Math.Min(from, store.Value.Length));
            Len = Math.Max(0, Math.Min(len, store.Value.Length - From));
            _unit = unit;
        }

        public string Text
        {
            get => Store.Value.Substring(From, Math.Min(Len, Math.Max(0, Store.Value.Length - From)));
            set => Replace(value ?? string.Empty);
        }

        private void Replace(string value)
        {
            var at = Math.Min(From, Store.Value.Length);
            var len = Math.Min(Len, Store.Value.Length - at);
            Store.Value = Store.Value.Substring(0, at) + value + Store.Value.Substring(at + len);
            Len = value.Length;
        }

        public int Start => From + 1;

        public int Length => Len;

        public int Count => Pieces().Count;

        private List<(int Start, int Length)> Pieces() => TextStore.Split(Store.Value, From, Len, _unit);

        /// <summary>The paragraph level of the range's first paragraph (1 unless set).</summary>
        public int IndentLevel
        {
            get => Store.IndentLevels.TryGetValue(ParagraphIndexes().First(), out var level) ? level : 1;
            set
            {
                if (value < 1 || value > 9)
                {
                    throw Errors.Range("TextRange.IndentLevel", value);
                }
                foreach (var index in ParagraphIndexes())
                {
                    Store.IndentLevels[index] = value;
                }
            }
        }

        private IEnumerable<int> ParagraphIndexes()
        {
            var all = TextStore.Split(Store.Value, 0, Store.Value.Length, TextUnit.Paragraph);
            var found = false;
            for (var i = 0; i < all.Count; i++)
            {
                var (start, length) = all[i];
                if (start <= From + Math.Max(Len - 1, 0) && start + Math.Max(length, 1) > From)
                {
                    found = true;
                    yield return i + 1;
                }
            }
            if (!found)
            {
                yield return all.Count;
            }
        }

        /// <summary>
        /// Every range of a shape shares this one FontImpl. Setting Characters(1, 3).Font.Bold
        /// therefore makes the whole text bold, whereas PowerPoint formats only those three
        /// characters.
        /// </summary>
        public Font Font => Store.FontImpl;

        /// <summary>
        /// As with Font, one format serves all paragraphs. Setting
        /// Paragraphs(2).ParagraphFormat.Alignment changes every paragraph, whereas PowerPoint
        /// changes only the second.
        /// </summary>
        public ParagraphFormat ParagraphFormat => Store.ParagraphImpl;

        /// <summary>Text is not laid out here: the bounds are the shape's text area and one line per paragraph at 1.2 times the font size.</summary>
        public float BoundLeft => Store.Owner.Left + Store.MarginLeft;

        public float BoundTop => Store.Owner.Top + Store.MarginTop;

        public float BoundWidth => Math.Max(0, Store.Owner.Width - Store.MarginLeft - Store.MarginRight);

        public float BoundHeight => TextStore.Split(Text, 0, Text.Length, TextUnit.Line).Count * Store.FontImpl.Size * 1.2f;

        private TextRange Part(TextUnit unit, int start, int length)
        {
            var pieces = TextStore.Split(Store.Value, From, Len, unit);
            if (start < 0)
            {
                return new TextRangeImpl(Store, From, Len, unit);
            }
            if (start < 1 || start > pieces.Count)
            {
                return new TextRangeImpl(Store, From + Len, 0, unit);
            }
            var last = Math.Min(pieces.Count, start + Math.Max(length, 1) - 1);
            var first = pieces[start - 1];
            var end = pieces[last - 1].Start + pieces[last - 1].Length;
            return new TextRangeImpl(Store, first.Start, end - first.Start, unit);
        }

        public TextRange Paragraphs(int Start = -1, int Length = -1) => Part(TextUnit.Paragraph, Start, Length);

        public TextRange Runs(int Start = -1, int Length = -1) => Part(TextUnit.Run, Start, Length);

        public TextRange Lines(int Start = -1, int Length = -1) => Part(TextUnit.Line, Start, Length);

        public TextRange Words(int Start = -1, int Length = -1) => Part(TextUnit.Word, Start, Length);

        public TextRange Characters(int Start = -1, int Length = -1) => Part(TextUnit.Character, Start, Length);

        public TextRange InsertAfter(string NewText = "")
        {
            var at = From + Len;
            Store.Value = Store.Value.Insert(at, NewText ?? string.Empty);
            // The range grows over what is appended to it, so a second InsertAfter follows the first.
            Len += (NewText ?? string.Empty).Length;
            return new TextRangeImpl(Store, at, (NewText ?? string.Empty).Length, TextUnit.Whole);
        }

        public TextRange InsertBefore(string NewText = "")
        {
            Store.Value = Store.Value.Insert(From, NewText ?? string.Empty);
            return new TextRangeImpl(Store, From, (NewText ?? string.Empty).Length, TextUnit.Whole);
        }

        /// <summary>Replaces the first match after position After; null when there is none.</summary>
        public TextRange Replace(string FindWhat, string ReplaceWhat, int After = 0, MsoTriState MatchCase = MsoTriState.msoFalse, MsoTriState WholeWords = MsoTriState.msoFalse)
        {
            var text = Text;
            var comparison = MatchCase == MsoTriState.msoTrue ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var at = Math.Max(0, After);
            while (at <= text.Length)
            {
                var found = text.IndexOf(FindWhat, at, comparison);
                if (found < 0)
                {
                    return null;
                }
                var whole = !(found > 0 && char.IsLetterOrDigit(text[found - 1])) &&
                            !(found + FindWhat.Length < text.Length && char.IsLetterOrDigit(text[found + FindWhat.Length]));
                if (WholeWords != MsoTriState.msoTrue || whole)
                {
                    var range = new TextRangeImpl(Store, From + found, FindWhat.Length, TextUnit.Whole);
                    range.Replace(ReplaceWhat ?? string.Empty);
                    Len += (ReplaceWhat ?? string.Empty).Length - FindWhat.Length;
                    return range;
                }
                at = found + 1;
            }
            return null;
        }

        public TextRange Paste()
        {
            var text = Store.Owner.App.Clipboard.Text ?? throw Errors.Invalid("TextRange.Paste", "Clipboard is empty or contains data which may not be pasted here.");
            Replace(text);
            return this;
        }

        /// <summary>Selects the text in the window showing the shape's slide.</summary>
        public void Select()
        {
            var shape = Store.Owner;
            var pres = shape.Owner.Pres;
            var window = pres.App.WindowOf(pres);
            if (window == null || shape.Slide != null && window.CurrentSlide != shape.Slide)
            {
                throw Errors.Invalid("TextRange.Select", "To select text, its view must be active.");
            }
            window.Sel.SelectText(this);
        }

        public void Delete() => Replace(string.Empty);

        public void Copy() => Store.Owner.App.Clipboard.SetText(Text);

        public IEnumerator GetEnumerator() => Pieces().Select(p => new TextRangeImpl(Store, p.Start, p.Length, TextUnit.Whole)).ToList().GetEnumerator();
    }

    public class FontImpl : Font
    {
        private readonly TextStore _store;
        internal readonly ColorFormatImpl ColorImpl = new ColorFormatImpl();

        internal FontImpl(TextStore store)
        {
            _store = store;
        }

        public string Name { get; set; } = string.Empty;

        public string NameFarEast { get; set; } = string.Empty;

        public string NameAscii
        {
            get => Name;
            set => Name = value;
        }

        public string NameOther { get; set; } = string.Empty;

        public string NameComplexScript { get; set; } = string.Empty;

        public float Size { get; set; } = 18;

        public MsoTriState Bold { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Italic { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Underline { get; set; } = MsoTriState.msoFalse;

        public MsoTriState Shadow { get; set; } = MsoTriState.msoFalse;

        public ColorFormat Color => ColorImpl;

        internal void CopyTo(FontImpl other)
        {
            other.Name = Name;
            other.NameFarEast = NameFarEast;
            other.NameOther = NameOther;
            other.NameComplexScript = NameComplexScript;
            other.Size = Size;
            other.Bold = Bold;
            other.Italic = Italic;
            other.Underline = Underline;
            other.Shadow = Shadow;
            ColorImpl.CopyTo(other.ColorImpl);
        }
    }

    public class ParagraphFormatImpl : ParagraphFormat
    {
        public PpParagraphAlignment Alignment { get; set; } = PpParagraphAlignment.ppAlignLeft;

        public float SpaceWithin { get; set; } = 1f;

        public float SpaceBefore { get; set; }

        public float SpaceAfter { get; set; }

        public MsoTriState LineRuleWithin { get; set; } = MsoTriState.msoTrue;

        internal void CopyTo(ParagraphFormatImpl other)
        {
            other.Alignment = Alignment;
            other.SpaceWithin = SpaceWithin;
            other.SpaceBefore = SpaceBefore;
            other.SpaceAfter = SpaceAfter;
            other.LineRuleWithin = LineRuleWithin;
        }
    }

    public class TextFrame2Impl : TextFrameBase, TextFrame2
    {
        internal TextFrame2Impl(TextStore store) : base(store)
        {
        }

        public TextRange2 TextRange => new TextRange2Impl(_store, 0, _store.Value.Length);

        public MsoAutoSize AutoSize
        {
            get => _store.TextToFitShape ? MsoAutoSize.msoAutoSizeTextToFitShape : _store.AutoSize == PpAutoSize.ppAutoSizeShapeToFitText ? MsoAutoSize.msoAutoSizeShapeToFitText : MsoAutoSize.msoAutoSizeNone;
            set
            {
                _store.TextToFitShape = value == MsoAutoSize.msoAutoSizeTextToFitShape;
                _store.AutoSize = value == MsoAutoSize.msoAutoSizeShapeToFitText ? PpAutoSize.ppAutoSizeShapeToFitText : PpAutoSize.ppAutoSizeNone;
            }
        }
    }

    public class TextRange2Impl : TextRange2
    {
        private readonly TextRangeImpl _range;

        internal TextRange2Impl(TextStore store, int from, int len)
        {
            _range = new TextRangeImpl(store, from, len, TextUnit.Whole);
        }

        public string Text
        {
            get => _range.Text;
            set => _range.Text = value;
        }

        public int Start => _range.Start;

        public int Length => _range.Length;

        public int Count => 1;

        public Font2 Font => new Font2Impl(_range.Store.FontImpl);

        public ParagraphFormat2 ParagraphFormat => new ParagraphFormat2Impl(_range.Store.ParagraphImpl);

        public TextRange2 Item(object Index)
        {
            if (Convert.ToInt32(Index) != 1)
            {
                throw Errors.Range("TextRange2.Item", Index);
            }
            return this;
        }

        /// <summary>Characters(start, length), each character a range of its own when enumerated.</summary>
        public TextRange2 get_Characters(int Start = -1, int Length = -1)
        {
            var part = (TextRangeImpl)_range.Characters(Start, Length);
            return new TextRange2Pieces(part);
        }

        public void Select() => _range.Select();

        public IEnumerator GetEnumerator() => new[] { this }.GetEnumerator();
    }

    /// <summary>A TextRange2 that enumerates its characters.</summary>
    public class TextRange2Pieces : TextRange2
    {
        private readonly TextRangeImpl _range;

        internal TextRange2Pieces(TextRangeImpl range)
        {
            _range = range;
        }

        private List<TextRange2Impl> Pieces() =>
            _range.OfType<TextRangeImpl>().Select(r => new TextRange2Impl(r.Store, r.From, r.Len)).ToList();

        public string Text
        {
            get => _range.Text;
            set => _range.Text = value;
        }

        public int Start => _range.Start;

        public int Length => _range.Length;

        public int Count => _range.Count;

        public Font2 Font => new Font2Impl(_range.Store.FontImpl);

        public ParagraphFormat2 ParagraphFormat => new ParagraphFormat2Impl(_range.Store.ParagraphImpl);

        public TextRange2 Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(Pieces(), Index, p => p.Text, "TextRange2.Item");

        public TextRange2 get_Characters(int Start = -1, int Length = -1) => new TextRange2Pieces((TextRangeImpl)_range.Characters(Start, Length));

        public void Select() => _range.Select();

        public IEnumerator GetEnumerator() => Pieces().GetEnumerator();
    }

    public class Font2Impl : Font2
    {
        private readonly FontImpl _font;

        internal Font2Impl(FontImpl font)
        {
            _font = font;
        }

        public string Name
        {
            get => _font.Name;
            set => _font.Name = value;
        }

        public string NameAscii
        {
            get => _font.NameAscii;
            set => _font.NameAscii = value;
        }

        public string NameFarEast
        {
            get => _font.NameFarEast;
            set => _font.NameFarEast = value;
        }

        public string NameComplexScript
        {
            get => _font.NameComplexScript;
            set => _font.NameComplexScript = value;
        }

        public string NameOther
        {
            get => _font.NameOther;
            set => _font.NameOther = value;
        }

        public float Size
        {
            get => _font.Size;
            set => _font.Size = value;
        }

        public MsoTriState Bold
        {
            get => _font.Bold;
            set => _font.Bold = value;
        }

        public MsoTriState Italic
        {
            get => _font.Italic;
            set => _font.Italic = value;
        }

        /// <summary>The text fill: a solid fill in the font colour.</summary>
        public Microsoft.Office.Core.FillFormat Fill => new TextFillImpl(_font.ColorImpl);
    }

    public class TextFillImpl : Microsoft.Office.Core.FillFormat
    {
        private readonly ColorFormatImpl _color;
        /// <summary>
        /// Each TextFillImpl gets a fresh back colour, and Font2.Fill builds a new TextFillImpl on
        /// every read. A back colour set through one Fill is gone on the next read, whereas Office
        /// keeps it.
        /// </summary>
        private readonly ColorFormatImpl _back = new ColorFormatImpl();

        internal TextFillImpl(ColorFormatImpl color)
        {
            _color = color;
        }

        public Microsoft.Office.Core.ColorFormat ForeColor => _color;

        public Microsoft.Office.Core.ColorFormat BackColor => _back;

        public MsoFillType Type => MsoFillType.msoFillSolid;

        /// <summary>
        /// Setting Visible is ignored here and it always reads msoTrue. In Office, setting msoFalse
        /// hides the text fill.
        /// </summary>
        public MsoTriState Visible
        {
            get => MsoTriState.msoTrue;
            set
            {
            }
        }

        /// <summary>
        /// The value lives only in this TextFillImpl, which Font2.Fill makes anew on each read. A
        /// transparency set through one Fill is not seen through the next and has no effect on the
        /// colour, unlike Office.
        /// </summary>
        public float Transparency { get; set; }

        /// <summary>
        /// Each read gives a new GradientStopsImpl, so stops added through it are not kept. The
        /// fill still reports msoFillSolid either way.
        /// </summary>
        public GradientStops GradientStops => new GradientStopsImpl();

        public void Solid()
        {
        }
    }

    public class ParagraphFormat2Impl : ParagraphFormat2
    {
        private readonly ParagraphFormatImpl _format;

        internal ParagraphFormat2Impl(ParagraphFormatImpl format)
        {
            _format = format;
        }

        public float SpaceWithin
        {
            get => _format.SpaceWithin;
            set => _format.SpaceWithin = value;
        }

        public float SpaceBefore
        {
            get => _format.SpaceBefore;
            set => _format.SpaceBefore = value;
        }

        public float SpaceAfter
        {
            get => _format.SpaceAfter;
            set => _format.SpaceAfter = value;
        }
    }
}
