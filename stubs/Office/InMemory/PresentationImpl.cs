// Stand-in for PowerPoint's interop assembly: the in-memory presentation with its page setup, tags,
// guides, slide master, layouts, design, fonts and theme.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>
    /// Keeps a whole presentation in memory for code that drives PowerPoint through its interop
    /// interfaces: slides, page setup, tags, guides, a single slide master with its layouts and
    /// design, and a theme of twelve colours and two font sets. The owning ApplicationClass tracks
    /// the open presentations, windows and slide shows, and Close, NewWindow and SlideShowWindow
    /// all go through it. SaveAs writes an Open XML file through PptxFile and then takes that
    /// file's name and folder as its own. PowerPoint can hold several slide masters, but this stub
    /// holds exactly one, so Designs always lists a single design.
    /// </summary>
    public class PresentationImpl : Presentation
    {
        internal readonly ApplicationClass App;
        internal readonly List<SlideImpl> SlideList = new List<SlideImpl>();
        internal readonly SlidesImpl SlidesImpl;
        internal readonly PageSetupImpl PageSetupImpl = new PageSetupImpl();
        internal readonly OfficeThemeImpl Theme = new OfficeThemeImpl();
        internal readonly MasterImpl MasterImpl;
        internal int NextSlideId = 256;
        internal bool IsReadOnly;
        /// <summary>The document properties its file keeps: who made it and when, how often it was saved, minutes of editing before this opening.</summary>
        internal string Creator = Environment.UserName;
        internal DateTime Created = DateTime.UtcNow;
        internal int Revision;
        internal int TotalTime;
        internal readonly DateTime Opened = DateTime.UtcNow;
        private string _name;
        private string _fullName;
        private string _path;

        internal PresentationImpl(ApplicationClass app, string name, string fullName, string path)
        {
            App = app;
            _name = name;
            _fullName = fullName;
            _path = path;
            SlidesImpl = new SlidesImpl(this);
            MasterImpl = new MasterImpl(this);
            TagsImpl = new TagsImpl();
            GuidesImpl = new GuidesImpl();
        }

        internal TagsImpl TagsImpl { get; }

        internal GuidesImpl GuidesImpl { get; }

        internal bool IsOpen => App.PresentationList.Contains(this);

        public Application Application => App;

        public object Parent => App;

        public string Name => _name;

        public string FullName => _fullName;

        public string Path => _path;

        public Slides Slides => SlidesImpl;

        public Master SlideMaster => MasterImpl;

        public PageSetup PageSetup => PageSetupImpl;

        public Tags Tags => TagsImpl;

        public Guides Guides => GuidesImpl;

        public DocumentWindows Windows => new DocumentWindowsImpl(App.WindowList.Where(w => w.Pres == this));

        public Designs Designs => new DesignsImpl(new[] { MasterImpl.DesignImpl });

        public Fonts Fonts => new FontsImpl(this);

        public MsoTriState Saved { get; set; } = MsoTriState.msoFalse;

        public MsoTriState ReadOnly => IsReadOnly ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public bool Final { get; set; }

        /// <summary>Kept with the presentation. The in-memory PowerPoint does not encrypt: its file keeps a salted hash of the password (as a modify password) and opens without it.</summary>
        public string Password { get; set; } = string.Empty;

        public ExtraColors ExtraColors { get; } = new ExtraColorsImpl();

        public SlideShowSettings SlideShowSettings => new SlideShowSettingsImpl(this);

        public SlideShowWindow SlideShowWindow =>
            App.ShowList.FirstOrDefault(s => s.Pres == this) ?? throw Errors.Invalid("Presentation.SlideShowWindow", "The presentation is not running a slide show.");

        public PpMediaTaskStatus CreateVideoStatus { get; private set; } = PpMediaTaskStatus.ppMediaTaskStatusNone;

        /// <summary>A renderer's stand-in: the video file is written (holding no frames) and the task reported done.</summary>
        public void CreateVideo(string FileName, bool UseTimingsAndNarrations = true, int DefaultSlideDuration = 5, int VertResolution = 720, int FramesPerSecond = 30, int Quality = 85)
        {
            // Resolution, frame rate, quality and timings are ignored. The status becomes done at
            // once, whereas PowerPoint renders in the background and reports an in-progress status
            // first.
            var full = System.IO.Path.GetFullPath(FileName);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(full));
            File.WriteAllBytes(full, new byte[0]);
            CreateVideoStatus = PpMediaTaskStatus.ppMediaTaskStatusDone;
        }

        public DocumentWindow NewWindow()
        {
            var window = new DocumentWindowImpl(App, this);
            App.WindowList.Add(window);
            App.ActivateWindow(window);
            return window;
        }

        public void Close()
        {
            if (!IsOpen || !App.RaiseBeforeClose(this))
            {
                return;
            }
            foreach (var window in App.WindowList.Where(w => w.Pres == this).ToList())
            {
                App.RemoveWindow(window);
            }
            App.PresentationList.Remove(this);
            App.RaiseClose(this);
        }

        public void Save()
        {
            if (string.IsNullOrEmpty(_path))
            {
                throw Errors.Invalid("Presentation.Save", "The presentation has never been saved; use SaveAs to give it a file name.");
            }
            SaveAs(_fullName);
        }

        /// <summary>Writes the presentation as an Open XML file and takes that file as its own.</summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            // EmbedTrueTypeFonts is ignored, so no fonts are embedded here. PowerPoint embeds the
            // TrueType fonts in the file when this argument is msoTrue.
            if (!App.RaiseBeforeSave(this))
            {
                return;
            }
            var full = WithExtension(FileName);
            PptxFile.Write(this, full, FileFormat);
            _fullName = full;
            _name = System.IO.Path.GetFileName(full);
            _path = System.IO.Path.GetDirectoryName(full);
            IsReadOnly = false;
            Saved = MsoTriState.msoTrue;
            App.RaiseSave(this);
        }

        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            // EmbedTrueTypeFonts is ignored here as well, unlike PowerPoint, which embeds fonts
            // when it is msoTrue.
            PptxFile.Write(this, WithExtension(FileName), FileFormat);
        }

        /// <summary>A file name without an extension gets ".pptx", as PowerPoint adds it.</summary>
        private static string WithExtension(string fileName)
        {
            var full = System.IO.Path.GetFullPath(fileName);
            return System.IO.Path.HasExtension(full) ? full : full + ".pptx";
        }

        /// <summary>Exports every slide as an image into the folder Path (Slide1.PNG, Slide2.PNG, ...).</summary>
        public void Export(string Path, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            Directory.CreateDirectory(Path);
            foreach (var slide in SlideList)
            {
                slide.Export(System.IO.Path.Combine(Path, "Slide" + slide.SlideIndex + "." + FilterName.TrimStart('.').ToUpperInvariant()), FilterName, ScaleWidth, ScaleHeight);
            }
        }

        /// <summary>Comments are the only document information this presentation holds.</summary>
        public void RemoveDocumentInformation(PpRemoveDocInfoType Type)
        {
            // Every other type, personal information included, does nothing here, so Creator and
            // the other document properties stay. PowerPoint's ppRDIRemovePersonalInformation
            // strips the author and similar properties.
            if (Type == PpRemoveDocInfoType.ppRDIComments || Type == PpRemoveDocInfoType.ppRDIAll)
            {
                foreach (var slide in SlideList)
                {
                    slide.CommentList.Clear();
                }
            }
        }

        internal float SlideWidth => PageSetupImpl.SlideWidth;

        internal float SlideHeight => PageSetupImpl.SlideHeight;
    }

    public class ExtraColorsImpl : ListImpl<int>, ExtraColors
    {
        public ExtraColorsImpl() : base(new List<int>(), c => null, "ExtraColors.Item", true)
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public int this[int Index] => Item(Index);

        public int Item(int Index) => One(Index);

        /// <summary>Adds a colour unless it is there already.</summary>
        public void Add(int Type)
        {
            if (!Items.Contains(Type))
            {
                Items.Add(Type);
            }
        }

        public void Clear() => Items.Clear();
    }

    public class PageSetupImpl : PageSetup
    {
        /// <summary>PowerPoint's default widescreen (16:9) size, 13.333 in by 7.5 in.</summary>
        public float SlideWidth { get; set; } = 960f;

        public float SlideHeight { get; set; } = 540f;

        public int FirstSlideNumber { get; set; } = 1;
    }

    public class TagsImpl : Tags
    {
        private readonly List<KeyValuePair<string, string>> _tags = new List<KeyValuePair<string, string>>();

        public int Count => _tags.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public string this[string Name] => Item(Name);

        /// <summary>The value of a tag, or an empty string when there is none (names ignore case).</summary>
        public string Item(string Name)
        {
            var at = Find(Name);
            return at < 0 ? string.Empty : _tags[at].Value;
        }

        /// <summary>Adds a tag or replaces its value; PowerPoint keeps tag names in upper case.</summary>
        public void Add(string Name, string Value)
        {
            if (string.IsNullOrEmpty(Name))
            {
                throw Errors.Invalid("Tags.Add", "A tag needs a name.");
            }
            var at = Find(Name);
            var pair = new KeyValuePair<string, string>(Name.ToUpperInvariant(), Value ?? string.Empty);
            if (at < 0)
            {
                _tags.Add(pair);
            }
            else
            {
                _tags[at] = pair;
            }
        }

        public void Delete(string Name)
        {
            var at = Find(Name);
            if (at >= 0)
            {
                _tags.RemoveAt(at);
            }
        }

        public string Name(int Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(_tags, Index, t => t.Key, "Tags.Name").Key;

        public string Value(int Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(_tags, Index, t => t.Key, "Tags.Value").Value;

        private int Find(string name) => _tags.FindIndex(t => string.Equals(t.Key, name, StringComparison.OrdinalIgnoreCase));

        internal void CopyTo(TagsImpl other)
        {
            foreach (var tag in _tags)
            {
                other.Add(tag.Key, tag.Value);
            }
        }

        internal IEnumerable<KeyValuePair<string, string>> All => _tags;
    }

    public class GuidesImpl : Guides
    {
        internal readonly List<GuideImpl> List = new List<GuideImpl>();

        public int Count => List.Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Guide this[int Index] => Item(Index);

        public Guide Item(int Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(List, Index, g => null, "Guides.Item");

        public Guide Add(PpGuideOrientation Orientation, float Position)
        {
            var guide = new GuideImpl(this, Orientation, Position);
            List.Add(guide);
            return guide;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }

    public class GuideImpl : Guide
    {
        private readonly GuidesImpl _owner;

        internal GuideImpl(GuidesImpl owner, PpGuideOrientation orientation, float position)
        {
            _owner = owner;
            Orientation = orientation;
            Position = position;
        }

        public PpGuideOrientation Orientation { get; }

        public float Position { get; set; }

        public void Delete() => _owner.List.Remove(this);
    }

    public class MasterImpl : Master
    {
        internal readonly PresentationImpl Pres;
        internal readonly ShapesImpl ShapesImpl;
        internal readonly List<CustomLayoutImpl> Layouts = new List<CustomLayoutImpl>();
        internal readonly DesignImpl DesignImpl;

        /// <summary>The layouts of PowerPoint's default slide master, in its order.</summary>
        private static readonly (string Name, PpSlideLayout Layout)[] DefaultLayouts =
        {
            ("Title Slide", PpSlideLayout.ppLayoutTitle),
            ("Title and Content", PpSlideLayout.ppLayoutText),
            ("Section Header", PpSlideLayout.ppLayoutTitle),
            ("Two Content", PpSlideLayout.ppLayoutTwoColumnText),
            ("Comparison", PpSlideLayout.ppLayoutTwoColumnText),
            ("Title Only", PpSlideLayout.ppLayoutTitleOnly),
            ("Blank", PpSlideLayout.ppLayoutBlank),
        };

        internal MasterImpl(PresentationImpl pres)
        {
            Pres = pres;
            ShapesImpl = new ShapesImpl(pres, this);
            DesignImpl = new DesignImpl(this);
            foreach (var (name, layout) in DefaultLayouts)
            {
                Layouts.Add(new CustomLayoutImpl(this, name, layout));
            }
            TagsImpl = new TagsImpl();
            GuidesImpl = new GuidesImpl();
        }

        internal TagsImpl TagsImpl { get; }

        internal GuidesImpl GuidesImpl { get; }

        public Application Application => Pres.App;

        public object Parent => Pres;

        public string Name { get; set; } = "Office Theme";

        public Shapes Shapes => ShapesImpl;

        public float Width => Pres.SlideWidth;

        public float Height => Pres.SlideHeight;

        public CustomLayouts CustomLayouts => new CustomLayoutsImpl(this);

        public Design Design => DesignImpl;

        public Tags Tags => TagsImpl;

        public Guides Guides => GuidesImpl;

        public OfficeTheme Theme => Pres.Theme;

        public ThemeColorScheme ThemeColorScheme => Pres.Theme.Colors;

        /// <summary>Shows the master in slide master view.</summary>
        public void Select()
        {
            var window = Pres.App.WindowOf(Pres) ?? throw Errors.Invalid("Master.Select", "The presentation has no window.");
            window.ViewType = PpViewType.ppViewSlideMaster;
        }

        /// <summary>
        /// This always throws, because the stub has only one master. PowerPoint deletes a master
        /// when the presentation holds others.
        /// </summary>
        public void Delete() => throw Errors.Invalid("Master.Delete", "A presentation keeps at least one slide master.");

        /// <summary>The layout that stands for an old-style PpSlideLayout value; a master read from a file may lack it, and gives its first layout.</summary>
        internal CustomLayoutImpl LayoutFor(PpSlideLayout layout) =>
            Layouts.FirstOrDefault(l => l.Kind == layout) ?? Layouts.FirstOrDefault(l => l.Kind == PpSlideLayout.ppLayoutText) ?? Layouts.First();
    }

    public class CustomLayoutsImpl : ListImpl<CustomLayoutImpl>, CustomLayouts
    {
        private readonly MasterImpl _master;

        internal CustomLayoutsImpl(MasterImpl master) : base(master.Layouts, l => l.Name, "CustomLayouts.Item", true)
        {
            _master = master;
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public CustomLayout this[object Index] => Item(Index);

        public CustomLayout Item(object Index) => One(Index);

        public CustomLayout Add(int Index)
        {
            var layout = new CustomLayoutImpl(_master, "Custom Layout", PpSlideLayout.ppLayoutCustom);
            _master.Layouts.Insert(Math.Max(0, Math.Min(Index - 1, _master.Layouts.Count)), layout);
            return layout;
        }
    }

    public class CustomLayoutImpl : CustomLayout
    {
        internal readonly MasterImpl Master;
        internal readonly PpSlideLayout Kind;
        internal readonly ShapesImpl ShapesImpl;

        internal CustomLayoutImpl(MasterImpl master, string name, PpSlideLayout kind)
        {
            Master = master;
            Name = name;
            Kind = kind;
            ShapesImpl = new ShapesImpl(master.Pres, this);
            GuidesImpl = new GuidesImpl();
        }

        internal GuidesImpl GuidesImpl { get; }

        public Guides Guides => GuidesImpl;

        public string Name { get; set; }

        public Shapes Shapes => ShapesImpl;

        public int Index => Master.Layouts.IndexOf(this) + 1;

        public Design Design => Master.DesignImpl;

        public float Width => Master.Width;

        public float Height => Master.Height;

        public void Select() => Master.Select();

        public void Delete()
        {
            if (Master.Pres.SlideList.Any(s => s.LayoutImpl == this))
            {
                throw Errors.Invalid("CustomLayout.Delete", "The layout is in use by a slide.");
            }
            Master.Layouts.Remove(this);
        }
    }

    public class DesignsImpl : ListImpl<DesignImpl>, Designs
    {
        internal DesignsImpl(IEnumerable<DesignImpl> designs) : base(designs.ToList(), d => d.Name, "Designs.Item")
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Design this[object Index] => One(Index);

        public Design Item(object Index) => One(Index);
    }

    public class DesignImpl : Design
    {
        private readonly MasterImpl _master;

        internal DesignImpl(MasterImpl master)
        {
            _master = master;
        }

        public string Name
        {
            get => _master.Name;
            set => _master.Name = value;
        }

        /// <summary>
        /// This is always 1 because the presentation has a single design. In PowerPoint, the index
        /// follows the design's place among several.
        /// </summary>
        public int Index => 1;

        public Master SlideMaster => _master;

        public void Delete() => _master.Delete();
    }

    /// <summary>The fonts a presentation uses: the theme fonts and every font of its text.</summary>
    public class FontsImpl : Fonts
    {
        private readonly PresentationImpl _pres;

        internal FontsImpl(PresentationImpl pres)
        {
            _pres = pres;
        }

        private List<FontImpl> Used()
        {
            var names = new List<string>();
            void Add(string name)
            {
                if (!string.IsNullOrEmpty(name) && !names.Contains(name, StringComparer.OrdinalIgnoreCase))
                {
                    names.Add(name);
                }
            }
            Add(_pres.Theme.FontScheme.MajorFontsImpl.Latin.Name);
            Add(_pres.Theme.FontScheme.MinorFontsImpl.Latin.Name);
            foreach (var store in AllText())
            {
                Add(store.FontImpl.Name);
                Add(store.FontImpl.NameFarEast);
            }
            return names.Select(n => new FontImpl(null) { Name = n }).ToList();
        }

        private IEnumerable<TextStore> AllText() =>
            _pres.SlideList.SelectMany(s => s.ShapesImpl.AllShapes()).Where(s => s.HasText).Select(s => s.Text);

        public int Count => Used().Count;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Font this[object Index] => Item(Index);

        public Font Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(Used(), Index, f => f.Name, "Fonts.Item");

        /// <summary>Replaces a font in all text of the presentation.</summary>
        public void Replace(string Original, string Replacement)
        {
            foreach (var store in AllText())
            {
                if (string.Equals(store.FontImpl.Name, Original, StringComparison.OrdinalIgnoreCase))
                {
                    store.FontImpl.Name = Replacement;
                }
                if (string.Equals(store.FontImpl.NameFarEast, Original, StringComparison.OrdinalIgnoreCase))
                {
                    store.FontImpl.NameFarEast = Replacement;
                }
            }
        }

        public IEnumerator GetEnumerator() => Used().GetEnumerator();
    }

    public class OfficeThemeImpl : OfficeTheme
    {
        internal readonly ThemeColorSchemeImpl Colors = new ThemeColorSchemeImpl();
        internal readonly ThemeFontSchemeImpl FontScheme = new ThemeFontSchemeImpl();

        public ThemeColorScheme ThemeColorScheme => Colors;

        public ThemeFontScheme ThemeFontScheme => FontScheme;
    }

    /// <summary>The twelve theme colours, starting from Office's default theme.</summary>
    public class ThemeColorSchemeImpl : ThemeColorScheme
    {
        internal static readonly string[] SlotNames = { "dk1", "lt1", "dk2", "lt2", "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "hlink", "folHlink" };
        private static readonly string[] DefaultHex = { "000000", "FFFFFF", "44546A", "E7E6E6", "4472C4", "ED7D31", "A5A5A5", "FFC000", "5B9BD5", "70AD47", "0563C1", "954F72" };
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal readonly ThemeColorImpl[] Slots;

        internal ThemeColorSchemeImpl()
        {
            Slots = Enumerable.Range(0, 12).Select(i => new ThemeColorImpl((MsoThemeColorSchemeIndex)(i + 1), Rgb.FromHex(DefaultHex[i]))).ToArray();
        }

        public int Count => Slots.Length;

        public ThemeColor Colors(MsoThemeColorSchemeIndex Index)
        {
            var i = (int)Index;
            if (i < 1 || i > Slots.Length)
            {
                throw Errors.Range("ThemeColorScheme.Colors", i);
            }
            return Slots[i - 1];
        }

        /// <summary>Reads a colour scheme saved by Save (a DrawingML clrScheme, alone or inside a theme).</summary>
        public void Load(string FileName)
        {
            var doc = XDocument.Load(FileName);
            var scheme = doc.Descendants(A + "clrScheme").FirstOrDefault() ?? throw Errors.Invalid("ThemeColorScheme.Load", "The file holds no colour scheme.");
            for (var i = 0; i < SlotNames.Length; i++)
            {
                var slot = scheme.Element(A + SlotNames[i]);
                var value = (string)slot?.Element(A + "srgbClr")?.Attribute("val") ?? (string)slot?.Element(A + "sysClr")?.Attribute("lastClr");
                if (value != null)
                {
                    Slots[i].RGB = Rgb.FromHex(value);
                }
            }
        }

        public void Save(string FileName)
        {
            var scheme = new XElement(A + "clrScheme", new XAttribute(XNamespace.Xmlns + "a", A), new XAttribute("name", "Custom"),
                SlotNames.Select((name, i) => new XElement(A + name, new XElement(A + "srgbClr", new XAttribute("val", Rgb.ToHex(Slots[i].RGB))))));
            new XDocument(scheme).Save(FileName);
        }

        /// <summary>
        /// This always throws, because the scheme holds only the twelve standard slots. A
        /// PowerPoint theme may carry named custom colours, which this method returns.
        /// </summary>
        public int GetCustomColor(string Name) => throw Errors.Invalid("ThemeColorScheme.GetCustomColor", "The theme has no custom colour " + Name + ".");

        public IEnumerator GetEnumerator() => Slots.GetEnumerator();

        internal XElement ToXml() => new XElement(A + "clrScheme", new XAttribute("name", "Office"),
            SlotNames.Select((name, i) => new XElement(A + name, new XElement(A + "srgbClr", new XAttribute("val", Rgb.ToHex(Slots[i].RGB))))));
    }

    public class ThemeColorImpl : ThemeColor
    {
        internal ThemeColorImpl(MsoThemeColorSchemeIndex index, int rgb)
        {
            ThemeColorSchemeIndex = index;
            RGB = rgb;
        }

        public int RGB { get; set; }

        public MsoThemeColorSchemeIndex ThemeColorSchemeIndex { get; }
    }

    public class ThemeFontSchemeImpl : ThemeFontScheme
    {
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal readonly ThemeFontsImpl MajorFontsImpl = new ThemeFontsImpl("Calibri Light");
        internal readonly ThemeFontsImpl MinorFontsImpl = new ThemeFontsImpl("Calibri");

        public ThemeFonts MajorFont => MajorFontsImpl;

        public ThemeFonts MinorFont => MinorFontsImpl;

        /// <summary>Reads a DrawingML fontScheme (alone or inside a theme).</summary>
        public void Load(string FileName)
        {
            var doc = XDocument.Load(FileName);
            var scheme = doc.Descendants(A + "fontScheme").FirstOrDefault() ?? throw Errors.Invalid("ThemeFontScheme.Load", "The file holds no font scheme.");
            MajorFontsImpl.Read(scheme.Element(A + "majorFont"));
            MinorFontsImpl.Read(scheme.Element(A + "minorFont"));
        }

        public void Save(string FileName) => new XDocument(ToXml()).Save(FileName);

        internal XElement ToXml() => new XElement(A + "fontScheme", new XAttribute(XNamespace.Xmlns + "a", A), new XAttribute("name", "Office"),
            MajorFontsImpl.ToXml(A + "majorFont"), MinorFontsImpl.ToXml(A + "minorFont"));
    }

    public class ThemeFontsImpl : ThemeFonts
    {
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        internal readonly ThemeFontImpl Latin;
        internal readonly ThemeFontImpl EastAsian = new ThemeFontImpl(string.Empty);
        internal readonly ThemeFontImpl ComplexScript = new ThemeFontImpl(string.Empty);

        internal ThemeFontsImpl(string latin)
        {
            Latin = new ThemeFontImpl(latin);
        }

        public int Count => 3;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public ThemeFont this[MsoFontLanguageIndex Index] => Item(Index);

        public ThemeFont Item(MsoFontLanguageIndex Index)
        {
            switch (Index)
            {
                case MsoFontLanguageIndex.msoThemeLatin:
                    return Latin;
                case MsoFontLanguageIndex.msoThemeEastAsian:
                    return EastAsian;
                case MsoFontLanguageIndex.msoThemeComplexScript:
                    return ComplexScript;
                default:
                    throw Errors.Range("ThemeFonts.Item", Index);
            }
        }

        public IEnumerator GetEnumerator() => new[] { Latin, EastAsian, ComplexScript }.GetEnumerator();

        internal void Read(XElement fonts)
        {
            if (fonts == null)
            {
                return;
            }
            Latin.Name = (string)fonts.Element(A + "latin")?.Attribute("typeface") ?? Latin.Name;
            EastAsian.Name = (string)fonts.Element(A + "ea")?.Attribute("typeface") ?? EastAsian.Name;
            ComplexScript.Name = (string)fonts.Element(A + "cs")?.Attribute("typeface") ?? ComplexScript.Name;
        }

        internal XElement ToXml(XName name) => new XElement(name,
            new XElement(A + "latin", new XAttribute("typeface", Latin.Name)),
            new XElement(A + "ea", new XAttribute("typeface", EastAsian.Name)),
            new XElement(A + "cs", new XAttribute("typeface", ComplexScript.Name)));
    }

    public class ThemeFontImpl : ThemeFont
    {
        internal ThemeFontImpl(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
