// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): presentations,
// page setup, guides, tags, masters and layouts, as this tree uses them.
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares presentations, page setup, guides, tags, masters, layouts and designs as plain
    /// interfaces without ComImport or Guid attributes. Unlike the interop assembly's, a live
    /// PowerPoint object cannot be cast to them, so these members are reached only through this
    /// tree's own implementations. The enums and optional-argument defaults given here match the
    /// interop signatures.
    /// </summary>
    public interface Presentations : IEnumerable
    {
        int Count { get; }
        Application Application { get; }
        [IndexerName("_Default")]
        Presentation this[object Index] { get; }
        Presentation Item(object Index);
        Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue);
        Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue);
    }

    public interface _Presentation
    {
        Application Application { get; }
        object Parent { get; }
        string Name { get; }
        string FullName { get; }
        string Path { get; }
        Slides Slides { get; }
        Master SlideMaster { get; }
        PageSetup PageSetup { get; }
        Tags Tags { get; }
        Guides Guides { get; }
        DocumentWindows Windows { get; }
        Designs Designs { get; }
        Fonts Fonts { get; }
        MsoTriState Saved { get; set; }
        MsoTriState ReadOnly { get; }
        bool Final { get; set; }
        string Password { get; set; }
        ExtraColors ExtraColors { get; }
        SlideShowSettings SlideShowSettings { get; }
        SlideShowWindow SlideShowWindow { get; }
        PpMediaTaskStatus CreateVideoStatus { get; }
        void CreateVideo(string FileName, bool UseTimingsAndNarrations = true, int DefaultSlideDuration = 5, int VertResolution = 720, int FramesPerSecond = 30, int Quality = 85);
        DocumentWindow NewWindow();
        void Close();
        void Save();
        void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void Export(string Path, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0);
        void RemoveDocumentInformation(PpRemoveDocInfoType Type);
    }

    public interface Presentation : _Presentation
    {
    }

    public interface ExtraColors : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        int this[int Index] { get; }
        int Item(int Index);
        void Add(int Type);
        void Clear();
    }

    public interface SlideShowSettings
    {
        int StartingSlide { get; set; }
        int EndingSlide { get; set; }
        MsoTriState LoopUntilStopped { get; set; }
        SlideShowWindow Run();
    }

    public interface PageSetup
    {
        float SlideWidth { get; set; }
        float SlideHeight { get; set; }
        int FirstSlideNumber { get; set; }
    }

    public interface Guides : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Guide this[int Index] { get; }
        Guide Item(int Index);
        Guide Add(PpGuideOrientation Orientation, float Position);
    }

    public interface Guide
    {
        PpGuideOrientation Orientation { get; }
        float Position { get; set; }
        void Delete();
    }

    public interface Tags
    {
        int Count { get; }
        [IndexerName("_Default")]
        string this[string Name] { get; }
        string Item(string Name);
        void Add(string Name, string Value);
        void Delete(string Name);
        string Name(int Index);
        string Value(int Index);
    }

    public interface _Master
    {
        Application Application { get; }
        object Parent { get; }
        string Name { get; set; }
        Shapes Shapes { get; }
        float Width { get; }
        float Height { get; }
        CustomLayouts CustomLayouts { get; }
        Design Design { get; }
        Tags Tags { get; }
        Guides Guides { get; }
        OfficeTheme Theme { get; }
        ThemeColorScheme ThemeColorScheme { get; }
        void Select();
        void Delete();
    }

    public interface Master : _Master
    {
    }

    public interface CustomLayouts : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        CustomLayout this[object Index] { get; }
        CustomLayout Item(object Index);
        CustomLayout Add(int Index);
    }

    public interface CustomLayout
    {
        Guides Guides { get; }
        string Name { get; set; }
        Shapes Shapes { get; }
        int Index { get; }
        Design Design { get; }
        float Width { get; }
        float Height { get; }
        void Select();
        void Delete();
    }

    public interface Designs : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Design this[object Index] { get; }
        Design Item(object Index);
    }

    public interface Design
    {
        string Name { get; set; }
        int Index { get; }
        Master SlideMaster { get; }
        void Delete();
    }
}
