// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): document windows,
// views, panes, the selection and slide show windows, as this tree uses them.
using System.Collections;
using System.Runtime.CompilerServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface DocumentWindows : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        DocumentWindow this[int Index] { get; }
        DocumentWindow Item(int Index);
    }

    public interface DocumentWindow
    {
        Application Application { get; }
        object Parent { get; }
        Presentation Presentation { get; }
        Selection Selection { get; }
        View View { get; }
        PpViewType ViewType { get; set; }
        Panes Panes { get; }
        Pane ActivePane { get; }
        string Caption { get; }
        int HWND { get; }
        PpWindowState WindowState { get; set; }
        MsoTriState Active { get; }
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        void Activate();
        void Close();
        int PointsToScreenPixelsX(float Points);
        int PointsToScreenPixelsY(float Points);
    }

    public interface Panes : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Pane this[int Index] { get; }
        Pane Item(int Index);
    }

    public interface Pane
    {
        PpViewType ViewType { get; }
        MsoTriState Active { get; }
        void Activate();
    }

    public interface View
    {
        PpViewType Type { get; }
        object Slide { get; set; }
        int Zoom { get; set; }
        MsoTriState ZoomToFit { get; set; }
        void GotoSlide(int Index);
        void Paste();
        void PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse);
    }

    public interface Selection
    {
        Application Application { get; }
        PpSelectionType Type { get; }
        SlideRange SlideRange { get; }
        ShapeRange ShapeRange { get; }
        TextRange TextRange { get; }
        TextRange2 TextRange2 { get; }
        bool HasChildShapeRange { get; }
        ShapeRange ChildShapeRange { get; }
        void Unselect();
        void Copy();
        void Cut();
        void Delete();
    }

    public interface SlideShowWindows : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        SlideShowWindow this[int Index] { get; }
        SlideShowWindow Item(int Index);
    }

    public interface SlideShowWindow
    {
        Application Application { get; }
        SlideShowView View { get; }
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        Presentation Presentation { get; }
        int HWND { get; }
    }

    public interface SlideShowView
    {
        Slide Slide { get; }
        int CurrentShowPosition { get; }
        void Exit();
        void GotoSlide(int Index, MsoTriState ResetSlide = MsoTriState.msoTrue);
    }

    public interface TimeLine
    {
        Sequence MainSequence { get; }
        Sequences InteractiveSequences { get; }
    }

    public interface Sequence : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Effect this[int Index] { get; }
        Effect Item(int Index);
        Effect AddEffect(Shape Shape, MsoAnimEffect effectId, MsoAnimateByLevel Level = MsoAnimateByLevel.msoAnimateLevelNone, MsoAnimTriggerType trigger = MsoAnimTriggerType.msoAnimTriggerOnPageClick, int Index = -1);
    }

    public interface Sequences : IEnumerable
    {
        int Count { get; }
        [IndexerName("_Default")]
        Sequence this[int Index] { get; }
        Sequence Item(int Index);
        Sequence Add(int Index = -1);
    }

    public interface Effect
    {
        Shape Shape { get; set; }
        MsoAnimEffect EffectType { get; set; }
        string DisplayName { get; }
        MsoTriState Exit { get; set; }
        Timing Timing { get; }
        AnimationBehaviors Behaviors { get; }
        int Index { get; }
        void Delete();
        void MoveAfter(Effect Effect);
    }
}
