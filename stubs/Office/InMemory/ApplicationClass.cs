// Stand-in for PowerPoint's interop assembly: the in-memory PowerPoint application. It holds the open
// presentations, their document windows and selections, a clipboard of copied shapes and slides, and
// raises the application events when its own data changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint.InMemory;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// The in-memory PowerPoint: <c>var app = new ApplicationClass(); var pres = app.Presentations.Add();</c>
    /// </summary>
    public class ApplicationClass : Application
    {
        internal readonly List<PresentationImpl> PresentationList = new List<PresentationImpl>();
        internal readonly List<DocumentWindowImpl> WindowList = new List<DocumentWindowImpl>();
        internal readonly List<SlideShowWindowImpl> ShowList = new List<SlideShowWindowImpl>();
        internal DocumentWindowImpl CurrentWindow;
        internal int NextUntitled = 1;
        /// <summary>
        /// Copied shapes, slides and text stay inside this object and only this ApplicationClass
        /// can paste them, whereas PowerPoint puts them on the Windows clipboard, where other
        /// programs can read them.
        /// </summary>
        internal readonly Clipboard Clipboard = new Clipboard();
        private readonly PresentationsImpl _presentations;
        private readonly CommandBarsImpl _commandBars;

        /// <param name="version">The version PowerPoint reports ("16.0" is Office 2016 and later).</param>
        public ApplicationClass(string version = "16.0")
        {
            Version = version;
            _presentations = new PresentationsImpl(this);
            _commandBars = new CommandBarsImpl(this);
        }

        public Presentations Presentations => _presentations;

        public Presentation ActivePresentation =>
            CurrentWindow?.Pres ?? throw Errors.Invalid("Application.ActivePresentation", "No presentation is currently open.");

        public DocumentWindow ActiveWindow =>
            CurrentWindow ?? throw Errors.Invalid("Application.ActiveWindow", "There is no currently active document window.");

        public DocumentWindows Windows => new DocumentWindowsImpl(WindowList);

        public SlideShowWindows SlideShowWindows => new SlideShowWindowsImpl(ShowList);

        public CommandBars CommandBars => _commandBars;

        public string Name => "Microsoft PowerPoint";

        public string Version { get; }

        /// <summary>
        /// Always "0" here, where PowerPoint gives its own build number.
        /// </summary>
        public string Build => "0";

        /// <summary>
        /// Gives the folder of the running .NET program here, where PowerPoint gives the folder it
        /// is installed in.
        /// </summary>
        public string Path => AppDomain.CurrentDomain.BaseDirectory;

        public string Caption { get; set; } = "PowerPoint";

        /// <summary>
        /// Always 0 here, where PowerPoint gives the handle of its main window.
        /// </summary>
        public int HWND => 0;

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        /// <summary>
        /// Always msoTrue here, where PowerPoint reports whether it is the application the user is
        /// currently working in.
        /// </summary>
        public MsoTriState Active => MsoTriState.msoTrue;

        public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowNormal;

        public PpAlertLevel DisplayAlerts { get; set; } = PpAlertLevel.ppAlertsAll;

        public MsoTriState DisplayGuides { get; set; } = MsoTriState.msoFalse;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; } = 1024;

        public float Height { get; set; } = 768;

        public LanguageSettings LanguageSettings { get; } = new LanguageSettingsImpl();

        /// <summary>The in-memory PowerPoint keeps no undo history, so there is no entry to start.</summary>
        public void StartNewUndoEntry()
        {
        }

        /// <summary>
        /// Does nothing here, where PowerPoint brings its window to the front.
        /// </summary>
        public void Activate()
        {
        }

        /// <summary>Closes every presentation.</summary>
        public void Quit()
        {
            // PowerPoint also exits its own process on Quit; here only the presentations are
            // closed, and the application object stays in place.
            foreach (var pres in PresentationList.ToList())
            {
                pres.Close();
            }
        }

        public event EApplication_WindowSelectionChangeEventHandler WindowSelectionChange;
        public event EApplication_WindowBeforeRightClickEventHandler WindowBeforeRightClick;
        public event EApplication_WindowBeforeDoubleClickEventHandler WindowBeforeDoubleClick;
        public event EApplication_PresentationCloseEventHandler PresentationClose;
        public event EApplication_PresentationCloseFinalEventHandler PresentationCloseFinal;
        public event EApplication_PresentationSaveEventHandler PresentationSave;
        public event EApplication_PresentationOpenEventHandler PresentationOpen;
        public event EApplication_NewPresentationEventHandler NewPresentation;
        public event EApplication_AfterNewPresentationEventHandler AfterNewPresentation;
        public event EApplication_AfterPresentationOpenEventHandler AfterPresentationOpen;
        public event EApplication_PresentationBeforeCloseEventHandler PresentationBeforeClose;
        public event EApplication_PresentationBeforeSaveEventHandler PresentationBeforeSave;
        public event EApplication_PresentationNewSlideEventHandler PresentationNewSlide;
        public event EApplication_WindowActivateEventHandler WindowActivate;
        public event EApplication_WindowDeactivateEventHandler WindowDeactivate;
        public event EApplication_SlideShowBeginEventHandler SlideShowBegin;
        public event EApplication_SlideShowNextSlideEventHandler SlideShowNextSlide;
        public event EApplication_SlideShowEndEventHandler SlideShowEnd;
        public event EApplication_SlideSelectionChangedEventHandler SlideSelectionChanged;
        public event EApplication_ColorSchemeChangedEventHandler ColorSchemeChanged;
        public event EApplication_AfterShapeSizeChangeEventHandler AfterShapeSizeChange;

        internal void RaiseSelectionChange(DocumentWindowImpl window, bool slidesChanged)
        {
            if (slidesChanged && window.Sel.Type == PpSelectionType.ppSelectionSlides)
            {
                SlideSelectionChanged?.Invoke(window.Sel.SlideRange);
            }
            WindowSelectionChange?.Invoke(window.Sel);
        }

        internal void RaiseNewPresentation(PresentationImpl pres)
        {
            NewPresentation?.Invoke(pres);
            AfterNewPresentation?.Invoke(pres);
        }

        internal void RaiseOpen(PresentationImpl pres)
        {
            PresentationOpen?.Invoke(pres);
            AfterPresentationOpen?.Invoke(pres);
        }

        internal bool RaiseBeforeClose(PresentationImpl pres)
        {
            var cancel = false;
            PresentationBeforeClose?.Invoke(pres, ref cancel);
            return !cancel;
        }

        /// <summary>PresentationClose, then PresentationCloseFinal, once the presentation has gone.</summary>
        internal void RaiseClose(PresentationImpl pres)
        {
            PresentationClose?.Invoke(pres);
            PresentationCloseFinal?.Invoke(pres);
        }

        internal bool RaiseBeforeSave(PresentationImpl pres)
        {
            var cancel = false;
            PresentationBeforeSave?.Invoke(pres, ref cancel);
            return !cancel;
        }

        internal void RaiseSave(PresentationImpl pres) => PresentationSave?.Invoke(pres);

        internal void RaiseNewSlide(SlideImpl slide) => PresentationNewSlide?.Invoke(slide);

        internal void RaiseShapeSize(ShapeImpl shape) => AfterShapeSizeChange?.Invoke(shape);

        internal void RaiseShowBegin(SlideShowWindowImpl window) => SlideShowBegin?.Invoke(window);

        internal void RaiseShowNextSlide(SlideShowWindowImpl window) => SlideShowNextSlide?.Invoke(window);

        internal void RaiseShowEnd(PresentationImpl pres) => SlideShowEnd?.Invoke(pres);

        /// <summary>Makes a window the active one, raising WindowDeactivate for the old and WindowActivate for the new.</summary>
        internal void ActivateWindow(DocumentWindowImpl window)
        {
            if (CurrentWindow == window)
            {
                return;
            }
            var old = CurrentWindow;
            CurrentWindow = window;
            if (old != null)
            {
                WindowDeactivate?.Invoke(old.Pres, old);
            }
            if (window != null)
            {
                WindowActivate?.Invoke(window.Pres, window);
            }
        }

        internal void RemoveWindow(DocumentWindowImpl window)
        {
            WindowList.Remove(window);
            if (CurrentWindow == window)
            {
                CurrentWindow = null;
                WindowDeactivate?.Invoke(window.Pres, window);
                var next = WindowList.LastOrDefault();
                if (next != null)
                {
                    ActivateWindow(next);
                }
            }
        }

        /// <summary>The window that shows a presentation: the active one if it does, else its first.</summary>
        internal DocumentWindowImpl WindowOf(PresentationImpl pres) =>
            CurrentWindow != null && CurrentWindow.Pres == pres ? CurrentWindow : WindowList.FirstOrDefault(w => w.Pres == pres);
    }
}

namespace Microsoft.Office.Interop.PowerPoint.InMemory
{
    /// <summary>What Copy/Cut put aside for Paste: copies of shapes or of slides, or text.</summary>
    internal class Clipboard
    {
        internal List<ShapeImpl> Shapes = new List<ShapeImpl>();
        internal List<SlideImpl> Slides = new List<SlideImpl>();
        internal string Text;

        /// <summary>The formatting Shape.PickUp keeps for Shape.Apply.</summary>
        internal ShapeImpl PickedUp;

        /// <summary>The shape whose effects Shape.PickupAnimation keeps (copied) for Shape.ApplyAnimation.</summary>
        internal ShapeImpl AnimationSource;
        internal TimeLineImpl PickedAnimation;

        internal void SetShapes(IEnumerable<ShapeImpl> shapes)
        {
            Slides.Clear();
            Text = null;
            Shapes = shapes.Select(s => s.Clone(null)).ToList();
        }

        internal void SetSlides(IEnumerable<SlideImpl> slides)
        {
            Shapes.Clear();
            Text = null;
            Slides = slides.ToList();
        }

        internal void SetText(string text)
        {
            Shapes.Clear();
            Slides.Clear();
            Text = text;
        }
    }

    public class PresentationsImpl : Presentations
    {
        private readonly ApplicationClass _app;

        internal PresentationsImpl(ApplicationClass app)
        {
            _app = app;
        }

        public int Count => _app.PresentationList.Count;

        public Application Application => _app;

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Presentation this[object Index] => Item(Index);

        public Presentation Item(object Index) => Microsoft.Office.Interop.PowerPoint.InMemory.Index.One(_app.PresentationList, Index, p => p.Name, "Presentations.Item");

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            var name = "Presentation" + _app.NextUntitled++;
            var pres = new PresentationImpl(_app, name, name, string.Empty);
            _app.PresentationList.Add(pres);
            if (WithWindow != MsoTriState.msoFalse)
            {
                pres.NewWindow();
            }
            _app.RaiseNewPresentation(pres);
            return pres;
        }

        /// <summary>
        /// Opens a file as a presentation. A .pptx written by this PowerPoint (or any Open XML
        /// presentation) is read back for its slide size, slides and shapes; other files open empty.
        /// </summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            if (string.IsNullOrEmpty(FileName) || !File.Exists(FileName))
            {
                throw Errors.Invalid("Presentations.Open", "PowerPoint could not open the file " + FileName + ".");
            }
            var full = System.IO.Path.GetFullPath(FileName);
            PresentationImpl pres;
            if (Untitled != MsoTriState.msoFalse)
            {
                var name = "Presentation" + _app.NextUntitled++;
                pres = new PresentationImpl(_app, name, name, string.Empty);
            }
            else
            {
                pres = new PresentationImpl(_app, System.IO.Path.GetFileName(full), full, System.IO.Path.GetDirectoryName(full));
            }
            pres.IsReadOnly = ReadOnly != MsoTriState.msoFalse && ReadOnly != MsoTriState.msoTriStateMixed;
            PptxFile.TryRead(pres, full);
            pres.Saved = MsoTriState.msoTrue;
            _app.PresentationList.Add(pres);
            if (WithWindow != MsoTriState.msoFalse)
            {
                pres.NewWindow();
            }
            _app.RaiseOpen(pres);
            return pres;
        }

        public IEnumerator GetEnumerator() => _app.PresentationList.ToList().GetEnumerator();
    }

    public class DocumentWindowsImpl : ListImpl<DocumentWindowImpl>, DocumentWindows
    {
        internal DocumentWindowsImpl(IEnumerable<DocumentWindowImpl> windows) : base(windows.ToList(), w => w.Caption, "DocumentWindows.Item")
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public DocumentWindow this[int Index] => One(Index);

        public DocumentWindow Item(int Index) => One(Index);
    }

    public class DocumentWindowImpl : DocumentWindow
    {
        internal readonly ApplicationClass App;
        internal readonly PresentationImpl Pres;
        internal readonly SelectionImpl Sel;
        internal readonly ViewImpl ViewImpl;
        private readonly List<PaneImpl> _panes;
        internal int ActivePaneIndex = 2;

        internal DocumentWindowImpl(ApplicationClass app, PresentationImpl pres)
        {
            App = app;
            Pres = pres;
            Sel = new SelectionImpl(this);
            ViewImpl = new ViewImpl(this);
            _panes = new List<PaneImpl>
            {
                new PaneImpl(this, 1, PpViewType.ppViewThumbnails),
                new PaneImpl(this, 2, PpViewType.ppViewSlide),
                new PaneImpl(this, 3, PpViewType.ppViewNotesPage),
            };
        }

        /// <summary>The slide the window shows: the one chosen last, else the first slide.</summary>
        internal SlideImpl CurrentSlide
        {
            get
            {
                if (ViewImpl.ShownSlide != null && Pres.SlideList.Contains(ViewImpl.ShownSlide))
                {
                    return ViewImpl.ShownSlide;
                }
                return Pres.SlideList.FirstOrDefault();
            }
        }

        public Application Application => App;

        public object Parent => App;

        public Presentation Presentation => Pres;

        public Selection Selection => Sel;

        public View View => ViewImpl;

        public PpViewType ViewType { get; set; } = PpViewType.ppViewNormal;

        public Panes Panes => new PanesImpl(_panes);

        public Pane ActivePane => _panes[ActivePaneIndex - 1];

        public string Caption => Pres.Name;

        /// <summary>
        /// Always 0 here, where PowerPoint gives the handle of the document window.
        /// </summary>
        public int HWND => 0;

        public PpWindowState WindowState { get; set; } = PpWindowState.ppWindowMaximized;

        public MsoTriState Active => App.CurrentWindow == this ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; } = 1024;

        public float Height { get; set; } = 768;

        public void Activate() => App.ActivateWindow(this);

        /// <summary>Closes the window; closing a presentation's last window closes the presentation.</summary>
        public void Close()
        {
            if (App.WindowList.Count(w => w.Pres == Pres) <= 1)
            {
                Pres.Close();
                return;
            }
            App.RemoveWindow(this);
        }

        /// <summary>Points to pixels at 96 dpi, with the window's own zoom.</summary>
        public int PointsToScreenPixelsX(float Points) => (int)Math.Round((Left + Points * ViewImpl.Zoom / 100f) * 96f / 72f);

        public int PointsToScreenPixelsY(float Points) => (int)Math.Round((Top + Points * ViewImpl.Zoom / 100f) * 96f / 72f);
    }

    public class PanesImpl : ListImpl<PaneImpl>, Panes
    {
        internal PanesImpl(List<PaneImpl> panes) : base(panes, p => p.ViewType.ToString(), "Panes.Item")
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Pane this[int Index] => One(Index);

        public Pane Item(int Index) => One(Index);
    }

    public class PaneImpl : Pane
    {
        private readonly DocumentWindowImpl _window;
        private readonly int _index;

        internal PaneImpl(DocumentWindowImpl window, int index, PpViewType viewType)
        {
            _window = window;
            _index = index;
            ViewType = viewType;
        }

        public PpViewType ViewType { get; }

        public MsoTriState Active => _window.ActivePaneIndex == _index ? MsoTriState.msoTrue : MsoTriState.msoFalse;

        public void Activate() => _window.ActivePaneIndex = _index;
    }

    public class ViewImpl : View
    {
        private readonly DocumentWindowImpl _window;
        internal SlideImpl ShownSlide;

        internal ViewImpl(DocumentWindowImpl window)
        {
            _window = window;
        }

        public PpViewType Type => _window.ViewType;

        public object Slide
        {
            get => _window.CurrentSlide ?? throw Errors.Invalid("View.Slide", "The presentation has no slides.");
            set => Show(value as SlideImpl ?? throw Errors.Invalid("View.Slide", "Not a slide of this presentation."));
        }

        public int Zoom { get; set; } = 100;

        public MsoTriState ZoomToFit { get; set; } = MsoTriState.msoTrue;

        public void GotoSlide(int Index) => Show((SlideImpl)_window.Pres.Slides.Item(Index));

        /// <summary>Shows a slide; the selection is cleared when the shown slide changes.</summary>
        internal void Show(SlideImpl slide)
        {
            if (slide.Pres != _window.Pres)
            {
                throw Errors.Invalid("View.GotoSlide", "Not a slide of this presentation.");
            }
            if (_window.CurrentSlide == slide && ShownSlide == slide)
            {
                return;
            }
            ShownSlide = slide;
            _window.Sel.Clear();
            _window.App.RaiseSelectionChange(_window, false);
        }

        /// <summary>Pastes the clipboard on the shown slide (shapes) or after it (slides).</summary>
        public void Paste()
        {
            var slide = _window.CurrentSlide ?? throw Errors.Invalid("View.Paste", "The presentation has no slides.");
            if (_window.App.Clipboard.Slides.Count > 0)
            {
                _window.Pres.SlidesImpl.Paste(slide.SlideIndex + 1);
            }
            else
            {
                slide.ShapesImpl.Paste().Select();
            }
        }

        /// <summary>
        /// Every argument is ignored here and the clipboard is pasted just as Paste does, whereas
        /// PowerPoint pastes in the format DataType asks for and can link the data or show it as an
        /// icon.
        /// </summary>
        public void PasteSpecial(PpPasteDataType DataType = PpPasteDataType.ppPasteDefault, MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse) => Paste();
    }

    /// <summary>
    /// The selection of a document window: slides, shapes (possibly children of groups) or text.
    /// </summary>
    public class SelectionImpl : Selection
    {
        private readonly DocumentWindowImpl _window;
        internal PpSelectionType SelType = PpSelectionType.ppSelectionNone;
        internal readonly List<SlideImpl> Slides = new List<SlideImpl>();
        internal readonly List<ShapeImpl> Shapes = new List<ShapeImpl>();
        internal TextRangeImpl Text;

        internal SelectionImpl(DocumentWindowImpl window)
        {
            _window = window;
        }

        internal void Clear()
        {
            SelType = PpSelectionType.ppSelectionNone;
            Slides.Clear();
            Shapes.Clear();
            Text = null;
        }

        internal void SelectSlides(IEnumerable<SlideImpl> slides)
        {
            Clear();
            Slides.AddRange(slides);
            SelType = Slides.Count > 0 ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone;
            if (Slides.Count > 0)
            {
                _window.ViewImpl.ShownSlide = Slides[0];
            }
            _window.App.RaiseSelectionChange(_window, true);
        }

        internal void SelectShapes(IEnumerable<ShapeImpl> shapes, bool replace)
        {
            var list = shapes.ToList();
            var keep = !replace && SelType == PpSelectionType.ppSelectionShapes ? Shapes.ToList() : new List<ShapeImpl>();
            Clear();
            Shapes.AddRange(keep);
            foreach (var shape in list)
            {
                if (!Shapes.Contains(shape))
                {
                    Shapes.Add(shape);
                }
            }
            SelType = Shapes.Count > 0 ? PpSelectionType.ppSelectionShapes : PpSelectionType.ppSelectionNone;
            _window.App.RaiseSelectionChange(_window, false);
        }

        internal void SelectText(TextRangeImpl text)
        {
            Clear();
            Shapes.Add(text.Store.Owner);
            Text = text;
            SelType = PpSelectionType.ppSelectionText;
            _window.App.RaiseSelectionChange(_window, false);
        }

        /// <summary>Drops shapes and slides that were deleted since they were selected.</summary>
        private void Prune()
        {
            if (Shapes.RemoveAll(s => !s.IsAlive) > 0 && Shapes.Count == 0)
            {
                Clear();
            }
            if (Slides.RemoveAll(s => !s.IsAlive) > 0 && Slides.Count == 0)
            {
                Clear();
            }
        }

        public Application Application => _window.App;

        public PpSelectionType Type
        {
            get
            {
                Prune();
                return SelType;
            }
        }

        public SlideRange SlideRange
        {
            get
            {
                Prune();
                switch (SelType)
                {
                    case PpSelectionType.ppSelectionSlides:
                        return new SlideRangeImpl(_window.Pres, Slides);
                    case PpSelectionType.ppSelectionShapes:
                    case PpSelectionType.ppSelectionText:
                        var slide = Shapes[0].Slide ?? _window.CurrentSlide ?? throw Errors.Invalid("Selection.SlideRange", "Nothing appropriate is currently selected.");
                        return new SlideRangeImpl(_window.Pres, new[] { slide });
                    default:
                        throw Errors.Invalid("Selection.SlideRange", "Nothing appropriate is currently selected.");
                }
            }
        }

        /// <summary>The selected shapes; for selected children of a group, their group.</summary>
        public ShapeRange ShapeRange
        {
            get
            {
                Prune();
                if (SelType != PpSelectionType.ppSelectionShapes && SelType != PpSelectionType.ppSelectionText)
                {
                    throw Errors.Invalid("Selection.ShapeRange", "Nothing appropriate is currently selected.");
                }
                var top = Shapes.Select(s => s.TopLevel).Distinct().ToList();
                return new ShapeRangeImpl(top);
            }
        }

        public TextRange TextRange
        {
            get
            {
                Prune();
                if (SelType == PpSelectionType.ppSelectionText)
                {
                    return Text;
                }
                if (SelType == PpSelectionType.ppSelectionShapes && Shapes.Count == 1 && Shapes[0].HasText)
                {
                    return Shapes[0].TextFrameImpl.TextRange;
                }
                throw Errors.Invalid("Selection.TextRange", "Nothing appropriate is currently selected.");
            }
        }

        public TextRange2 TextRange2
        {
            get
            {
                var range = (TextRangeImpl)TextRange;
                return new TextRange2Impl(range.Store, range.From, range.Len);
            }
        }

        public bool HasChildShapeRange
        {
            get
            {
                Prune();
                return (SelType == PpSelectionType.ppSelectionShapes || SelType == PpSelectionType.ppSelectionText) && Shapes.Any(s => s.ParentGroupImpl != null);
            }
        }

        public ShapeRange ChildShapeRange =>
            HasChildShapeRange
                ? new ShapeRangeImpl(Shapes.Where(s => s.ParentGroupImpl != null).ToList())
                : throw Errors.Invalid("Selection.ChildShapeRange", "Nothing appropriate is currently selected.");

        public void Unselect()
        {
            Clear();
            _window.App.RaiseSelectionChange(_window, false);
        }

        public void Copy()
        {
            Prune();
            if (SelType == PpSelectionType.ppSelectionSlides)
            {
                _window.App.Clipboard.SetSlides(Slides.Select(s => s.Clone(null)));
            }
            else if (SelType == PpSelectionType.ppSelectionText)
            {
                Text.Copy();
            }
            else if (SelType == PpSelectionType.ppSelectionShapes)
            {
                _window.App.Clipboard.SetShapes(Shapes);
            }
            else
            {
                throw Errors.Invalid("Selection.Copy", "Nothing appropriate is currently selected.");
            }
        }

        public void Cut()
        {
            Copy();
            Delete();
        }

        public void Delete()
        {
            Prune();
            switch (SelType)
            {
                case PpSelectionType.ppSelectionSlides:
                    Slides.ToList().ForEach(s => s.Delete());
                    break;
                case PpSelectionType.ppSelectionShapes:
                    Shapes.ToList().ForEach(s => s.Delete());
                    break;
                case PpSelectionType.ppSelectionText:
                    Text.Delete();
                    break;
                default:
                    throw Errors.Invalid("Selection.Delete", "Nothing appropriate is currently selected.");
            }
            Clear();
            _window.App.RaiseSelectionChange(_window, false);
        }
    }

    public class SlideShowWindowsImpl : ListImpl<SlideShowWindowImpl>, SlideShowWindows
    {
        internal SlideShowWindowsImpl(IEnumerable<SlideShowWindowImpl> shows) : base(shows.ToList(), w => null, "SlideShowWindows.Item")
        {
        }

        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public SlideShowWindow this[int Index] => One(Index);

        public SlideShowWindow Item(int Index) => One(Index);
    }

    public class SlideShowSettingsImpl : SlideShowSettings
    {
        private readonly PresentationImpl _pres;

        internal SlideShowSettingsImpl(PresentationImpl pres)
        {
            _pres = pres;
        }

        public int StartingSlide { get; set; } = 1;

        /// <summary>
        /// Run never reads EndingSlide or LoopUntilStopped, whereas PowerPoint ends the show after
        /// EndingSlide and repeats it while LoopUntilStopped is set.
        /// </summary>
        public int EndingSlide { get; set; } = -1;

        public MsoTriState LoopUntilStopped { get; set; } = MsoTriState.msoFalse;

        /// <summary>Starts a slide show of the presentation (nothing is shown on a screen) and raises SlideShowBegin.</summary>
        public SlideShowWindow Run()
        {
            if (_pres.SlideList.Count == 0)
            {
                throw Errors.Invalid("SlideShowSettings.Run", "The presentation has no slides.");
            }
            var show = new SlideShowWindowImpl(_pres, Math.Max(1, Math.Min(StartingSlide, _pres.SlideList.Count)));
            _pres.App.ShowList.Add(show);
            _pres.App.RaiseShowBegin(show);
            return show;
        }
    }

    /// <summary>A running slide show: which slide it is on, moving on, and ending it.</summary>
    public class SlideShowWindowImpl : SlideShowWindow, SlideShowView
    {
        internal readonly PresentationImpl Pres;
        private SlideImpl _slide;

        internal SlideShowWindowImpl(PresentationImpl pres, int index)
        {
            Pres = pres;
            _slide = pres.SlideList[index - 1];
            Width = pres.SlideWidth;
            Height = pres.SlideHeight;
        }

        public Application Application => Pres.App;

        public SlideShowView View => this;

        public Presentation Presentation => Pres;

        /// <summary>
        /// Always 0 here, where PowerPoint gives the handle of the slide show's window.
        /// </summary>
        public int HWND => 0;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public Slide Slide => _slide;

        public int CurrentShowPosition => _slide.SlideIndex;

        public void Exit()
        {
            if (Pres.App.ShowList.Remove(this))
            {
                Pres.App.RaiseShowEnd(Pres);
            }
        }

        /// <summary>
        /// ResetSlide is ignored here, whereas PowerPoint uses it to decide whether the slide's
        /// animations start over.
        /// </summary>
        public void GotoSlide(int Index, MsoTriState ResetSlide = MsoTriState.msoTrue)
        {
            _slide = (SlideImpl)Pres.Slides.Item(Index);
            Pres.App.RaiseShowNextSlide(this);
        }
    }

    /// <summary>
    /// Office's built-in commands, those this tree runs: the shape merges and grouping act on the
    /// active window's selection, the selection pane is shown or hidden; Undo and the view switches
    /// (FileAnalytics' numbered ones too) and the message command the grouping helpers run when grouping fails
    /// are taken and do nothing here (no undo history, one view). As in PowerPoint, an idMso it does
    /// not know is refused. The state queries answer "not enabled / not pressed", but for the pane.
    /// </summary>
    public class CommandBarsImpl : CommandBars
    {
        private static readonly Dictionary<string, MsoMergeCmd> Merges = new Dictionary<string, MsoMergeCmd>
        {
            ["ShapesUnion"] = MsoMergeCmd.msoMergeUnion,
            ["ShapesCombine"] = MsoMergeCmd.msoMergeCombine,
            ["ShapesIntersect"] = MsoMergeCmd.msoMergeIntersect,
            ["ShapesSubtract"] = MsoMergeCmd.msoMergeSubtract,
            ["ShapesFragment"] = MsoMergeCmd.msoMergeFragment,
        };

        private static readonly string[] Taken = { "Undo", "Message", "NormalViewUnthumbnailButton", "ViewSlideMasterView", "1626", "1684" };

        private readonly ApplicationClass _app;
        private bool _selectionPane;

        internal CommandBarsImpl(ApplicationClass app)
        {
            _app = app;
        }

        public void ExecuteMso(string idMso)
        {
            if (idMso != null && Merges.TryGetValue(idMso, out var merge))
            {
                _app.ActiveWindow.Selection.ShapeRange.MergeShapes(merge);
            }
            else if (idMso == "ObjectsGroup")
            {
                _app.ActiveWindow.Selection.ShapeRange.Group().Select();
            }
            else if (idMso == "ObjectsUngroup")
            {
                _app.ActiveWindow.Selection.ShapeRange.Ungroup().Select();
            }
            else if (idMso == "SelectionPane")
            {
                _selectionPane = !_selectionPane;
            }
            else if (!Taken.Contains(idMso))
            {
                throw new ArgumentException("Value does not fall within the expected range.", nameof(idMso));
            }
        }

        public bool GetEnabledMso(string idMso) => false;

        /// <summary>
        /// Always false here, where PowerPoint reports whether the control is visible.
        /// </summary>
        public bool GetVisibleMso(string idMso) => false;

        public bool GetPressedMso(string idMso) => idMso == "SelectionPane" && _selectionPane;

        /// <summary>
        /// Always empty here, where PowerPoint gives the control's label.
        /// </summary>
        public string GetLabelMso(string idMso) => string.Empty;
    }

    /// <summary>The language settings: every language ID is the process's UI culture.</summary>
    public class LanguageSettingsImpl : LanguageSettings, LanguageIDs
    {
        public LanguageIDs LanguageID => this;

        public int this[MsoAppLanguageID Id] => CultureInfo.CurrentUICulture.LCID;

        public MsoTriState LanguagePreferredForEditing(MsoLanguageID lid) =>
            (int)lid == CultureInfo.CurrentUICulture.LCID ? MsoTriState.msoTrue : MsoTriState.msoFalse;
    }
}
