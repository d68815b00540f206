// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): the application
// object and its events, as this tree uses them.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares PowerPoint's application events and members as plain delegates and interfaces with
    /// no ComImport or Guid attribute, so only this tree's own classes can implement them and a
    /// running PowerPoint object cannot be cast to them. In the interop assembly, Application
    /// carries a CoClass attribute, so new Application() starts PowerPoint; here it is a bare
    /// interface that new cannot build.
    /// </summary>
    public delegate void EApplication_WindowSelectionChangeEventHandler(Selection Sel);
    public delegate void EApplication_WindowBeforeRightClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_WindowBeforeDoubleClickEventHandler(Selection Sel, ref bool Cancel);
    public delegate void EApplication_PresentationCloseEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationCloseFinalEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationSaveEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_NewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_AfterNewPresentationEventHandler(Presentation Pres);
    public delegate void EApplication_AfterPresentationOpenEventHandler(Presentation Pres);
    public delegate void EApplication_PresentationBeforeCloseEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationBeforeSaveEventHandler(Presentation Pres, ref bool Cancel);
    public delegate void EApplication_PresentationNewSlideEventHandler(Slide Sld);
    public delegate void EApplication_WindowActivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_WindowDeactivateEventHandler(Presentation Pres, DocumentWindow Wn);
    public delegate void EApplication_SlideShowBeginEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowNextSlideEventHandler(SlideShowWindow Wn);
    public delegate void EApplication_SlideShowEndEventHandler(Presentation Pres);
    public delegate void EApplication_SlideSelectionChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_ColorSchemeChangedEventHandler(SlideRange SldRange);
    public delegate void EApplication_AfterShapeSizeChangeEventHandler(Shape shp);

    /// <summary>The events of the application object.</summary>
    public interface EApplication_Event
    {
        event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        event EApplication_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        event EApplication_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        event EApplication_PresentationCloseEventHandler PresentationClose;
        event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        event EApplication_PresentationSaveEventHandler PresentationSave;
        event EApplication_PresentationOpenEventHandler PresentationOpen;
        event EApplication_NewPresentationEventHandler NewPresentation;
        event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;
        event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;
        event EApplication_WindowActivateEventHandler WindowActivate;
        event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        event EApplication_SlideShowEndEventHandler SlideShowEnd;
        event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        event EApplication_ColorSchemeChangedEventHandler ColorSchemeChanged;
        event EApplication_AfterShapeSizeChangeEventHandler AfterShapeSizeChange;
    }

    public interface _Application
    {
        Presentations Presentations { get; }
        Presentation ActivePresentation { get; }
        DocumentWindow ActiveWindow { get; }
        DocumentWindows Windows { get; }
        SlideShowWindows SlideShowWindows { get; }
        CommandBars CommandBars { get; }
        string Name { get; }
        string Version { get; }
        string Build { get; }
        string Path { get; }
        string Caption { get; set; }
        int HWND { get; }
        MsoTriState Visible { get; set; }
        MsoTriState Active { get; }
        PpWindowState WindowState { get; set; }
        PpAlertLevel DisplayAlerts { get; set; }
        MsoTriState DisplayGuides { get; set; }
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        LanguageSettings LanguageSettings { get; }
        void StartNewUndoEntry();
        void Activate();
        void Quit();
    }

    /// <summary>PowerPoint's application object.</summary>
    public interface Application : _Application, EApplication_Event
    {
    }
}
