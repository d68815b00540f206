// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): slides and slide
// ranges, as this tree uses them.
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Slides : IEnumerable
    {
        int Count { get; }
        Application Application { get; }
        [IndexerName("_Default")]
        Slide this[object Index] { get; }
        Slide Item(object Index);
        Slide FindBySlideID(int SlideID);
        Slide Add(int Index, PpSlideLayout Layout);
        Slide AddSlide(int Index, CustomLayout pCustomLayout);
        SlideRange Range(object Index = null);
        SlideRange Paste(int Index = -1);
        int InsertFromFile(string FileName, int Index, int SlideStart = 1, int SlideEnd = -1);
    }

    public interface _Slide
    {
        ShapeRange Background { get; }
        Comments Comments { get; }
        MsoTriState DisplayMasterShapes { get; set; }
        Application Application { get; }
        object Parent { get; }
        Shapes Shapes { get; }
        string Name { get; set; }
        int SlideID { get; }
        int SlideIndex { get; }
        int SlideNumber { get; }
        PpSlideLayout Layout { get; set; }
        CustomLayout CustomLayout { get; set; }
        Master Master { get; }
        Design Design { get; set; }
        Tags Tags { get; }
        ThemeColorScheme ThemeColorScheme { get; }
        MsoTriState FollowMasterBackground { get; set; }
        SlideShowTransition SlideShowTransition { get; }
        TimeLine TimeLine { get; }
        SlideRange NotesPage { get; }
        void Select();
        void Delete();
        void Copy();
        void Cut();
        SlideRange Duplicate();
        void MoveTo(int toPos);
        void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0);
    }

    public interface Slide : _Slide
    {
    }

    public interface SlideRange : IEnumerable
    {
        ShapeRange Background { get; }
        Comments Comments { get; }
        MsoTriState DisplayMasterShapes { get; set; }
        int Count { get; }
        Application Application { get; }
        [IndexerName("_Default")]
        Slide this[object Index] { get; }
        Slide Item(object Index);
        Shapes Shapes { get; }
        string Name { get; set; }
        int SlideID { get; }
        int SlideIndex { get; }
        int SlideNumber { get; }
        PpSlideLayout Layout { get; set; }
        CustomLayout CustomLayout { get; set; }
        Master Master { get; }
        Design Design { get; set; }
        Tags Tags { get; }
        ThemeColorScheme ThemeColorScheme { get; }
        MsoTriState FollowMasterBackground { get; set; }
        SlideShowTransition SlideShowTransition { get; }
        TimeLine TimeLine { get; }
        SlideRange NotesPage { get; }
        void Select();
        void Delete();
        void Copy();
        void Cut();
        SlideRange Duplicate();
        void MoveTo(int toPos);
        void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0);
    }

    public interface SlideShowTransition
    {
        PpEntryEffect EntryEffect { get; set; }
        float Duration { get; set; }
        MsoTriState Hidden { get; set; }
        MsoTriState AdvanceOnTime { get; set; }
        float AdvanceTime { get; set; }
    }
}
