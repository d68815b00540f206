/*
 * Watches PowerPoint's selection and shows a small floating overlay window beside it whenever the
 * selection holds a smart-diagram shape, hiding it otherwise or while the editor window is
 * visible. Each selection event does two things: it queues a background UpdateSelection that
 * decides whether to show or hide the overlay, and it feeds a subject whose 50 ms throttled
 * handler only moves the overlay when the selection bounds changed. Init must run first, because
 * it creates the overlay on the dispatcher. Terminate unhooks the event and truly closes the
 * overlay. ShowEditorWindow creates the editor view model once and reuses it until its window
 * closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Themes.Extensions.Mvx.Presenters;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Navigation;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.Libraries.ViewModels;

public class SmartDiagramEditorManager
{
    private readonly IAddin _addin;

    private readonly Dispatcher _dispatcher;

    private readonly ILogger _logger;

    private readonly IMvxNavigationService _navigationService;

    private readonly Subject<EventArgs> _selectionChanged;

    private readonly IMetroMvxWpfViewPresenter _presenter;

    private SmartDiagramEditorViewModel _editorViewModel;

    private Window _editorWindow;

    private bool _hasSmartDiagram;

    private Rect? _selectionBounds;

    private SmartDiagramOverlayViewModel _overlayViewModel;

    private Window _overlayWindow;

    private ShapeRange _selectedShapes;

    private DocumentWindow ActiveWindow => _addin.GetActiveWindow();

    public SmartDiagramEditorManager(IAddin addin, IMvxNavigationService navigation,
        IMetroMvxWpfViewPresenter presenter, Dispatcher dispatcher, ILogger logger)
    {
        _addin = addin;
        _navigationService = navigation;
        _presenter = presenter;
        _dispatcher = dispatcher;
        _logger = logger;
        _selectionChanged = new Subject<EventArgs>();
        // Throttle emits only after 50 ms pass without a new event, so a burst of selection
        // changes yields one call with the last event; it runs off the UI thread, which is why the
        // handlers marshal through the dispatcher.
        _selectionChanged.Throttle(TimeSpan.FromMilliseconds(50.0)).Subscribe(OnSelectionChangedThrottled);
    }

    /// <summary>
    /// 监听选择变化, 并建立图示旁的浮动按钮窗口(先隐藏)
    /// </summary>
    public void Init()
    {
        if (_addin.Application != null)
        {
            _addin.Application.WindowSelectionChange += OnWindowSelectionChange;
        }

        _dispatcher.Invoke(() =>
        {
            _overlayViewModel = Mvx.IoCProvider.IoCConstruct<SmartDiagramOverlayViewModel>();
            _overlayWindow = new Views.SmartDiagramOverlayWindow { DataContext = _overlayViewModel, ShowInTaskbar = false };
            // Cancelling Closing means the overlay can only be hidden, never closed by the user;
            // Terminate removes this handler before closing.
            _overlayWindow.Closing += CancelWindowClose;
            _overlayWindow.Closed += OnOverlayWindowClosed;
            // The overlay starts hidden and parked at int.MinValue until a smart diagram is
            // selected.
            HideOverlayWindow();
        });
    }

    public void Terminate()
    {
        if (_addin.Application != null)
        {
            _addin.Application.WindowSelectionChange -= OnWindowSelectionChange;
        }

        _dispatcher.Invoke(() =>
        {
            if (_overlayWindow == null)
            {
                return;
            }

            // The cancel handler must go first, or Close would be cancelled and the window would
            // stay open; Closed then sets _overlayWindow to null.
            _overlayWindow.Closing -= CancelWindowClose;
            _overlayWindow.Close();
        });
    }

    private void OnWindowSelectionChange(Selection selection)
    {
        QueueSelectionUpdate(selection);
        _selectionChanged.OnNext(EventArgs.Empty);
    }

    private bool IsEditorWindowVisible()
    {
        var result = false;
        try
        {
            // WPF window properties must be read on the owning thread; any exception here, such as
            // a shut-down dispatcher, is swallowed and counts as not visible.
            _dispatcher.Invoke(() => result = _editorWindow?.IsVisible == true);
        }
        catch (Exception)
        {
        }

        return result;
    }

    public async Task ShowEditorWindow()
    {
        if (_editorViewModel == null)
        {
            _editorViewModel = Mvx.IoCProvider.IoCConstruct<SmartDiagramEditorViewModel>();
            await _navigationService.Navigate(_editorViewModel);
            // If the presenter returns no window, no Closed handler is attached, so the view model
            // stays cached.
            _editorWindow = _presenter.GetHWndWindow(_editorViewModel)?.View;
            if (_editorWindow != null)
            {
                _editorWindow.Closed += OnEditorWindowClosed;
            }
        }

        await _navigationService.Navigate(_editorViewModel);
        HideOverlay();
    }

    private void QueueSelectionUpdate(Selection selection)
    {
        // Fire and forget: UpdateSelection runs on the thread pool and its exceptions are not
        // observed here.
        Task.Run(() => UpdateSelection(selection)).ConfigureAwait(false);
    }

    private void UpdateSelection(Selection selection)
    {
        if (selection == null)
        {
            // A null selection comes from OnEditorWindowClosed, so the active window's current
            // selection is used instead.
            selection = ActiveWindow?.Selection;
        }

        if (selection == null)
        {
            return;
        }

        // While the editor is visible, the overlay stays hidden and the stored selection state is
        // left unchanged.
        if (IsEditorWindowVisible() && _overlayWindow != null)
        {
            HideOverlay();
            return;
        }

        _selectedShapes = selection.GetSelectedShapeRange(false);
        // Bounds are in slide points for the whole range; PositionOverlay converts them to screen
        // pixels.
        _selectionBounds =
            ((_selectedShapes == null) ? ((Rect?)null) : new Rect?(new Rect(_selectedShapes.Left, _selectedShapes.Top,
                _selectedShapes.Width, _selectedShapes.Height)));
        // With no range, the ?. chain gives null, and comparing null with true gives false.
        _hasSmartDiagram = true == _selectedShapes?.OfType<Shape>().Any(shape => shape.IsSmartDiagramShape(out _));
        if (_hasSmartDiagram)
        {
            ShowOverlay(_selectionBounds);
        }
        else
        {
            HideOverlay();
        }
    }

    private void OnWindowChanged(object sender, EventArgs e)
    {
    }

    private void OnSelectionChangedThrottled(EventArgs a)
    {
        if (IsEditorWindowVisible())
        {
            return;
        }

        try
        {
            if (_addin.GetActiveWindow() == null)
            {
                return;
            }

            Selection selection = _addin.GetActiveWindow().Selection;
            Rect? rect;
            if (selection == null)
            {
                rect = null;
            }
            else
            {
                var shapeRange = selection.GetSelectedShapeRange(false);
                rect = (shapeRange == null)
                    ? null
                    : new Rect?(new Rect(shapeRange.Left, shapeRange.Top, shapeRange.Width, shapeRange.Height));
            }

            Rect? rect2 = rect;
            // The overlay moves only when the bounds differ from the stored ones; a null stored
            // value never matches. A null new rect leaves the overlay where it is but still clears
            // _selectionBounds.
            if (rect2.HasValue && !Equals(rect2.Value, _selectionBounds))
            {
                PositionOverlay(new Rect?(rect2.Value));
            }

            _selectionBounds = rect2;
        }
        catch (Exception exception)
        {
            _logger.LogTrace(exception, "Something has happened while updating the pop-up offset's");
        }
    }

    private void ShowOverlay(Rect? a)
    {
        _dispatcher.Invoke(delegate
        {
            if (_overlayWindow != null)
            {
                _overlayWindow.Show();
                PositionOverlay(a);
                // Activating the document window hands focus back to the slide after Show.
                _addin.GetActiveWindow()?.Activate();
            }
        });
    }

    private void HideOverlay()
    {
        _dispatcher.Invoke(HideOverlayWindow);
    }

    private void PositionOverlay(Rect? a)
    {
        _dispatcher.Invoke(delegate
        {
            // Nothing moves while the user is interacting with the overlay (it is active) or when
            // there are no bounds.
            if (_overlayWindow == null || _overlayWindow.IsActive || !a.HasValue)
            {
                return;
            }

            DocumentWindow documentWindow = ActiveWindow;
            if (documentWindow == null)
            {
                return;
            }

            // Each corner is converted separately from points to screen pixels, so width and
            // height come out in device pixels.
            int left = documentWindow.PointsToScreenPixelsX((float)a.Value.Left);
            int top = documentWindow.PointsToScreenPixelsY((float)a.Value.Top);
            int right = documentWindow.PointsToScreenPixelsX((float)a.Value.Right);
            int bottom = documentWindow.PointsToScreenPixelsY((float)a.Value.Bottom);
            Rect rect = new Rect(left, top, right - left, bottom - top);
            CompositionTarget compositionTarget = PresentationSource.FromVisual(_overlayWindow)?.CompositionTarget;
            if (compositionTarget == null)
            {
                return;
            }

            Matrix m = compositionTarget.TransformFromDevice;
            Matrix matrix = compositionTarget.TransformToDevice;
            Point point = rect.TopLeft;
            // The overlay's size is converted to device pixels and the top-left corner is shifted
            // left by that width minus 5 and up by 6. Example: a selection at pixel (800,300) with
            // a 40x30 overlay at 150% scaling (60x45 px) gives an offset of (-55,-6), so
            // (745,294), which TransformFromDevice turns into (496.67,196) in WPF units.
            Point point2 = matrix.Transform(new Point(_overlayWindow.ActualWidth, _overlayWindow.ActualHeight));
            Point point3 = new Point(5.0 - point2.X, -6.0);
            point.Offset(point3.X, point3.Y);
            Point point4 = m.Transform(point);
            _overlayWindow.Left = point4.X;
            _overlayWindow.Top = point4.Y;
        });
    }

    internal static void CancelWindowClose(object sender, CancelEventArgs e)
    {
        e.Cancel = true;
    }

    private void OnOverlayWindowClosed(object sender, EventArgs e)
    {
        // Once this is null, every show, hide and position call does nothing.
        _overlayWindow = null;
    }

    private void OnEditorWindowClosed(object sender, EventArgs e)
    {
        _editorWindow = null;
        _editorViewModel = null;
        // Re-reads the current selection, so the overlay comes back if a smart diagram is still
        // selected.
        QueueSelectionUpdate(null);
    }

    private void HideOverlayWindow()
    {
        if (_overlayWindow == null)
        {
            return;
        }

        _overlayWindow.Hide();
        // Parking the hidden window far off-screen means a later Show that runs before positioning
        // does not display it at its old spot.
        _overlayWindow.Left = int.MinValue;
        _overlayWindow.Top = int.MinValue;
    }
}
