/*
 * Drives the smart diagram editor window and a small overlay window that sits beside a selected
 * diagram shape in the PowerPoint document window. Selection changes are sent to the main thread.
 * There the manager records the selected range, its rectangle and whether any selected shape
 * carries a smart diagram config, and shows or hides the overlay to match. Presentation change
 * events pass through a 50 ms throttle before the overlay is moved to follow the shape. While the
 * editor window is loaded, the overlay is kept hidden and location tracking stops. Closing the
 * editor clears its state and re-runs selection handling. Every overlay operation does nothing
 * while no overlay window is set.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Media;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.Libraries.Models.SmartDiagram;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Presenters;
using garriTra.Theme.Extensions.Mvx.Presenters.Attributes;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using Task = System.Threading.Tasks.Task;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.Libraries.ViewModels.Editor
{
    public class SmartDiagramEditorManager
    {
        private readonly IAddin _addin;
        private readonly IMvxMainThreadAsyncDispatcher _dispatcher;
        private readonly IMvxLog _log;
        private readonly IMvxNavigationService _navigation;
        /// <summary>
        /// Collects presentation change events so bursts of them collapse into one location update.
        /// </summary>
        private readonly Subject<EventArgs> _playbarUpdate;
        private readonly IMetroMvxWpfViewPresenter _presenter;
        private SmartDiagramEditorViewModel _smartDiagramEditorViewModel;
        private Window _window;
        private bool _isDiagramSelected;
        /// <summary>
        /// Bounds of the selected range in slide points, later converted with PointsToScreenPixels.
        /// This is the last known position, compared on each throttled update.
        /// </summary>
        private Rect? _activeShapeRectWindowLocation;
        private SmartDiagramOverlayViewModel _overlayViewModel;

        private Window _overlayWindow;
        private PowerPoint.ShapeRange _selectShapeRange;


        public SmartDiagramEditorManager(IAddin addin,
            IMvxNavigationService navigation,
            IMetroMvxWpfViewPresenter presenter, IMvxMainThreadAsyncDispatcher dispatcher, IMvxLog log)
        {
            _addin = addin;
            _navigation = navigation;
            _presenter = presenter;
            _dispatcher = dispatcher;
            _log = log;

            _playbarUpdate = new Subject<EventArgs>();
            // Throttle emits only after 50 ms pass with no new event. ObserveOnDispatcher runs
            // ForceUpdateLocation on the dispatcher that is current when the constructor runs.
            _playbarUpdate.Throttle(TimeSpan.FromMilliseconds(50)).ObserveOnDispatcher()
                .Subscribe(ForceUpdateLocation);

            Initialize();
        }


        private PowerPoint.DocumentWindow ActiveWindow => _addin.Application.TryGetActiveWindow();


        /// <summary>
        /// False while no editor window exists or it is not yet loaded.
        /// </summary>
        private bool IsVisible => _window?.IsLoaded ?? false;

        public void Initialize()
        {
            _dispatcher.ExecuteOnMainThreadAsync(() =>
            {
            }, true).ConfigureAwait(false);
        }

        public async Task ShowEditorWindow()
        {
            await _dispatcher.ExecuteOnMainThreadAsync(() =>
            {
                // The view model is built only once; later calls reuse it and just hide the
                // overlay. The navigation task is not awaited.
                if (_smartDiagramEditorViewModel == null)
                {
                    _smartDiagramEditorViewModel = Mvx.IoCProvider.IoCConstruct<SmartDiagramEditorViewModel>();
                    _ = _navigation.Navigate(_smartDiagramEditorViewModel);

                    _window = _presenter
                        .GetHWndWindow(_smartDiagramEditorViewModel)
                        ?.View;
                    // The Closed handler is attached only when the presenter yields a window. That
                    // handler is what resets the manager.
                    if (_window != null)
                    {
                        _window.Closed += OnEditorWindowClosed;
                    }
                }

                _overlayWindow?.Hide();
            }, true).ConfigureAwait(false);
        }

        private void PptWatcherOnSelectionChange(PowerPoint.Selection selection)
        {
            // Moves to the thread pool and then back onto the main thread, so the caller never
            // waits for the selection to be handled.
            _ = Task.Run(() => _dispatcher.ExecuteOnMainThreadAsync(() => SelectionHandle(selection), true));
        }

        private void SelectionHandle(PowerPoint.Selection selection)
        {
            // A null selection, as passed when the editor closes, falls back to the active
            // window's current selection.
            if (selection == null)
                selection = ActiveWindow?.Selection;

            if (selection == null)
            {
                return;
            }

            // While the editor is open and an overlay exists, every selection change just hides
            // the overlay. The stored range, rectangle and flag stay as they were.
            if (IsVisible && _overlayWindow != null)
            {
                HideOverlayWindow();
                return;
            }

            _selectShapeRange = selection.GetSelectedShapeRange(false);
            _activeShapeRectWindowLocation = _selectShapeRange?.GetRect();
            // True if at least one shape in the range has a readable config. A null range gives
            // false.
            _isDiagramSelected = _selectShapeRange?.OfType<PowerPoint.Shape>()
                .Any(shape => SmartDiagramModel.TryGetConfig(shape, out _)) ?? false;

            if (_isDiagramSelected)
            {
                ShowOverlayWindow(_activeShapeRectWindowLocation);
            }
            else
            {
                HideOverlayWindow();
            }
        }


        private void
            PptWatcherOnPresentationChanged(object sender, EventArgs args)
        {
            _playbarUpdate.OnNext(args);
        }

        private void ForceUpdateLocation(object state)
        {
            // While the editor is open, location tracking is skipped.
            if (IsVisible)
            {
                return;
            }

            try
            {
                var window = ActiveWindow;

                if (window == null)
                {
                    return;
                }

                var newRect = window.Selection?.GetSelectedShapeRange(false)?.GetRect();

                // The overlay moves only when a rectangle exists and differs from the stored one.
                // A null result is still stored, so a later non-null rectangle counts as a change.
                if (newRect.HasValue && _activeShapeRectWindowLocation != newRect)
                {
                    _ = _dispatcher.ExecuteOnMainThreadAsync(() => UpdateOverlay(newRect), true);
                }

                _activeShapeRectWindowLocation = newRect;
            }
            catch (Exception e)
            {
                _log.Error(e, "fail to update smart diagram editor");
            }
        }

        private void ShowOverlayWindow(Rect? shapeRect)
        {
            if (_overlayWindow == null)
            {
                return;
            }

            _overlayWindow.Show();
            // Show comes first because UpdateOverlay returns early unless the overlay is visible.
            // The PowerPoint window is then activated again.
            UpdateOverlay(shapeRect);
            _addin.Application.TryGetActiveWindow()?.Activate();
        }

        private void HideOverlayWindow()
        {
            if (_overlayWindow == null)
            {
                return;
            }

            _overlayWindow.Hide();

            // Hide Behind
            _overlayWindow.Top = -10000;
            _overlayWindow.Left = -10000;
        }

        private void UpdateOverlay(Rect? shapeRect)
        {
            // A hidden overlay keeps its off-screen coordinates. A missing rectangle leaves the
            // position as it was.
            if (_overlayWindow == null || _overlayWindow.Visibility != Visibility.Visible || shapeRect == null)
            {
                return;
            }

            var window = ActiveWindow;

            if (window == null)
            {
                return;
            }

            var left = window.PointsToScreenPixelsX((float)shapeRect.Value.X);
            var top = window.PointsToScreenPixelsY((float)shapeRect.Value.Y);

            var right = window.PointsToScreenPixelsX((float)shapeRect.Value.Right);
            var bottom = window.PointsToScreenPixelsY((float)shapeRect.Value.Bottom);

            // Shape bounds in screen device pixels, taken from its top-left and bottom-right
            // corners.
            var rect = new Rect(left, top, right - left, bottom - top);

            const int offset = 5;

            var source = PresentationSource.FromVisual(_overlayWindow);
            // Without a presentation source there is no device transform, so the position is left
            // alone.
            if (source?.CompositionTarget == null) return;
            var transformation = source.CompositionTarget.TransformFromDevice;

            var tr = rect.TopRight;
            var deviceOffset = source.CompositionTarget.TransformToDevice.Transform(new Point(_overlayWindow.ActualWidth, _overlayWindow.ActualHeight));
            // Shifts the top-right corner left by the overlay width in device pixels minus 5, and
            // up by 6. The overlay's right edge then sits 5 px past the shape's right edge. At
            // 150% scaling with a 40-unit-wide overlay (60 px) and a corner at (800,200), this
            // gives (745,194) px, which becomes (496.67,129.33) after TransformFromDevice.
            var controlSize = new Point(offset - deviceOffset.X, -6);
            tr.Offset(controlSize.X, controlSize.Y);

            var point = transformation.Transform(tr);

            _overlayWindow.Left = point.X;
            _overlayWindow.Top = point.Y;
        }

        private void PositionOverlayWindow()
        {
            if (_isDiagramSelected)
            {
                // Reuses the stored rectangle instead of querying PowerPoint again.
                UpdateOverlay(_activeShapeRectWindowLocation);
            }
            else
            {
                HideOverlayWindow();
            }
        }

        internal static void OnOverlayWindowClosing(object sender, CancelEventArgs e)
        {
            // Cancelling keeps the overlay window alive so it can be shown again later.
            e.Cancel = true;
        }

        private void OnOverlayWindowClosed(object sender, EventArgs e)
        {
            // If the overlay is closed anyway, the reference is dropped and every overlay
            // operation becomes a no-op.
            _overlayWindow = null;
        }


        private void OnEditorWindowClosed(object sender, EventArgs e)
        {
            // Clearing both fields makes the next ShowEditorWindow build a new view model and
            // window. The null selection then re-evaluates the current selection so the overlay
            // can come back.
            _window = null;
            _smartDiagramEditorViewModel = null;

            PptWatcherOnSelectionChange(null);
        }
    }
}
