/*
 * Drives an interactive PowerPoint matrix layout: the first selected shape is the origin cell, and
 * the other shapes are placed around it in rows or columns at a chosen spacing and angle.
 * Selection binding decides the mode. One selected shape is cloned through the clipboard to fill
 * the grid, while several selected shapes are only repositioned. Every property change is pushed
 * into an Rx subject, throttled and replayed on the dispatcher, where it refreshes the cached
 * origin geometry and reruns cloning, layout or both. Apply runs the same steps under a busy
 * dialog.
 */
using garriTra.Plugins.MatrixLayout.Models;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Plugins.MatrixLayout.Properties;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Presenters;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Forms;
using Vanara.Extensions.Reflection;

namespace garriTra.Plugins.MatrixLayout.ViewModels
{
    public class MatrixLayoutViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Rx Throttle passes a change only after 50 ms pass with no newer one, so a burst of
        /// slider changes yields a single relayout for the last of them; earlier changes in the
        /// burst are dropped, not queued.
        /// </summary>
        private static readonly TimeSpan _mThrottleInterval = TimeSpan.FromMilliseconds(50);

        private readonly ILogger _mLogger;
        private readonly Subject<PropertyChangedEventArgs> _mThrottlePropertyChangedSubject = new Subject<PropertyChangedEventArgs>();
        /// <summary>
        /// Grid counts run from 1 to 30 in whole steps. They are stored as doubles, and UpdateShape
        /// converts their product back to an int.
        /// </summary>
        public double CountMinimum => _cCountMinimum; private readonly double _cCountMinimum = 1;
        public double CountMaximum => _cCountMaximum; private readonly double _cCountMaximum = 30;
        public double CountInterval => _cCountInterval; private readonly double _cCountInterval = 1;
        public string CountStringFormat => "0";
        /// <summary>
        /// Lower bound for the spacing editors; only the IncludeShapeSizeInSpace setter changes it,
        /// setting -100 or 0.
        /// </summary>
        public double SpaceMinimum
        {
            get => _mSpaceMinimum;
            set => SetProperty(ref _mSpaceMinimum, value);
        }
        private double _mSpaceMinimum;
        public double SpaceMaximum => _cSpaceMaximum; private readonly double _cSpaceMaximum = 500;
        public double SpaceInterval => _cSpaceInterval; private readonly double _cSpaceInterval = 0.1;
        public string SpaceStringFormat => "0.##";
        public double AngleMinimum => _cAngleMinimum; private readonly double _cAngleMinimum = -180;
        public double AngleMaximum => _cAngleMaximum; private readonly double _cAngleMaximum = 180;
        public double AngelInterval => _cAngleInterval; private readonly double _cAngleInterval = 0.1;
        public string AngelStringFormat => "0.#°";

        public bool IsEditorVisible { get => _mIsEditor; set => SetProperty(ref _mIsEditor, value); }
        private bool _mIsEditor;

        public bool IsOrientationVisible { get => _mIsOrientation; set => SetProperty(ref _mIsOrientation, value); }
        private bool _mIsOrientation;

        public bool IsHorizontalCountVisible { get => _mIsHorizontalCount; set => SetProperty(ref _mIsHorizontalCount, value); }
        private bool _mIsHorizontalCount;

        public bool IsVerticalCountVisible { get => _mIsVerticalCount; set => SetProperty(ref _mIsVerticalCount, value); }
        private bool _mIsVerticalCount;

        public MatrixOrientation Orientation { get => _mOrientation; set => SetProperty(ref _mOrientation, value); }
        private MatrixOrientation _mOrientation;

        public Type OrientationType => typeof(Models.MatrixOrientation);

        public double HorizontalCount { get => _mHorizontalCount; set => SetProperty(ref _mHorizontalCount, value); }
        private double _mHorizontalCount = 1;

        public double VerticalCount { get => _mVerticalCount; set => SetProperty(ref _mVerticalCount, value); }
        private double _mVerticalCount = 1;

        public bool IncludeShapeSizeInSpace
        {
            get => _mIncludeShapeSizeInSpace;
            set
            {
                if (_mIncludeShapeSizeInSpace == value) return;
                // With the shape size included, the space alone is the step, so a negative value
                // down to -100 is allowed; otherwise the minimum is 0. The field is written
                // directly and both changes are raised by hand because this setter does not use
                // SetProperty.
                _mSpaceMinimum = value ? -100 : 0;
                RaisePropertyChanged(nameof(SpaceMinimum));
                _mIncludeShapeSizeInSpace = value;
                RaisePropertyChanged(nameof(IncludeShapeSizeInSpace));
            }
        }
        private bool _mIncludeShapeSizeInSpace;

        public double HorizontalSpace { get => _mHorizontalSpace; set => SetProperty(ref _mHorizontalSpace, value); }
        private double _mHorizontalSpace;

        public double VerticalSpace { get => _mVerticalSpace; set => SetProperty(ref _mVerticalSpace, value); }
        private double _mVerticalSpace;

        public Type UnitType => typeof(Unit);
        public Unit Unit { get => _mUnit; set => SetProperty(ref _mUnit, value); }
        /// <summary>
        /// The default ShapePercent reads spaces as percentages of the origin shape's width or
        /// height (see ToProperUnit).
        /// </summary>
        private Unit _mUnit = Unit.ShapePercent;

        public double HorizontalAngle { get => _mHorizontalAngle; set => SetProperty(ref _mHorizontalAngle, value); }
        private double _mHorizontalAngle;

        public double VerticalAngle { get => _mVerticalAngle; set => SetProperty(ref _mVerticalAngle, value); }
        private double _mVerticalAngle;

        /// <summary>
        /// Origin cell of the matrix: the first shape of the bound selection, or a pasted
        /// replacement when copying fails in UpdateShape.
        /// </summary>
        public Microsoft.Office.Interop.PowerPoint.Shape SelectedShape
        {
            get => _mSelectedShape;
            set
            {
                // Geometry is re-cached only when the reference actually changes.
                if (!SetProperty(ref _mSelectedShape, value)) return;
                UpdateShapeLocationInfo();
            }
        }
        private Microsoft.Office.Interop.PowerPoint.Shape _mSelectedShape;
        public IMvxCommand ApplyCommand => _mApplyCommand ?? (_mApplyCommand = new MvxAsyncCommand(OnApply));
        private IMvxCommand _mApplyCommand;
        private readonly IMetroMvxWpfViewPresenter _mPresenter;

        /// <summary>
        /// Last clipboard data object captured after copying the selected shape; the copy-failure
        /// path puts it back on the clipboard so Paste can still recreate the shape.
        /// </summary>
        private IDataObject _mPastedData;
        /// <summary>
        /// Copy when one shape is selected, Move when several are, None when nothing is;
        /// UpdateShape and PrepareChangeApplicationScope branch on it.
        /// </summary>
        private NewShapeMode _mMode;
        /// <summary>
        /// Parent of the selected shape range, read by reflection for its Shapes collection and
        /// passed to SlideSizeHelper for SlidePercent.
        /// </summary>
        private object _mParent;
        /// <summary>
        /// Every cell after the origin, in grid order: pasted clones in Copy mode, the rest of the
        /// selection in Move mode.
        /// </summary>
        private List<Microsoft.Office.Interop.PowerPoint.Shape> _mAdditionalShapes = new List<Microsoft.Office.Interop.PowerPoint.Shape>();
        /// <summary>
        /// Cached origin size and position. ToProperUnit and the layout read these rather than the
        /// live shape, so UpdateShapeLocationInfo must refresh them before each layout.
        /// </summary>
        private double _mShapeHeight;
        private double _mShapeWidth;
        private float _mShapeLeft;
        private float _mShapeTop;
        private System.Windows.Window _mWindow;
        /// <summary>
        /// Guards the single retry in UpdateShapesLocation's catch block against recursing again.
        /// </summary>
        private bool _mIsRetryingLayout;

        public MatrixLayoutViewModel(ILogger logger, IMetroMvxWpfViewPresenter presenter)
        {
            _mLogger = logger;
            _mPresenter = presenter;

            // Every notification, the visibility flags included, enters the subject; those without
            // a case in the switch only refresh the cached geometry.
            PropertyChanged += OnPropertyChanged;
            // ObserveOnDispatcher delivers the throttled change on the dispatcher thread, so the
            // PowerPoint calls in the handler run there rather than on the scheduler thread
            // Throttle uses.
            _mThrottlePropertyChangedSubject
                .Throttle(_mThrottleInterval)
                .ObserveOnDispatcher()
                .Subscribe(OnPropertyChangedInternalAsync);
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Binds to whatever is selected when the dialog opens; later changes arrive through
            // WindowSelectionChange.
            if (Application != null)
                Application.WindowSelectionChange += ActivationContext_SelectionChanged;
            BindSelection(null);
        }

        public override async Task FinalizeViewModel()
        {
            // Detached so selection changes no longer rebind once the dialog is finalized.
            if (Application != null)
                Application.WindowSelectionChange -= ActivationContext_SelectionChanged;
            await base.FinalizeViewModel();
        }

        
        public override void ViewAppeared()
        {
            // Sets both spaces to 1, in the current unit, each time the view appears.
            Reset();

            // Kept so the dialog can be re-activated after the handler activates PowerPoint for a
            // count change.
            _mWindow = _mPresenter.GetHWndWindow(this)?.View;
        }


        private async Task OnApply()
        {
            await this.Try(Apply, "Matrix Layout");
        }
        
        private void ActivationContext_SelectionChanged(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            // Selection changes arriving while IsBusy is set are ignored; otherwise the rebind is
            // queued on the main thread.
            if (IsBusy) return;
            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()
                .ExecuteOnMainThreadAsync(() => BindSelection(selection), true);
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            _mThrottlePropertyChangedSubject.OnNext(args);
        }


        private async void OnPropertyChangedInternalAsync(PropertyChangedEventArgs args)
        {
            await this.Try(() =>
            {
                var app = Application;

                // PowerPoint is brought forward before shapes are edited, and the geometry is
                // re-read so the layout starts from the origin's current position and size.
                if (app != null)
                    app.Activate();

                IsBusy = true;
                UpdateShapeLocationInfo();

                switch (args.PropertyName)
                {
                    // An orientation change only updates which count editor is shown and relays
                    // out; no shapes are created or deleted.
                    case nameof(Orientation):
                        PrepareChangeApplicationScope();
                        UpdateShapesLocation();
                        break;
                    case nameof(HorizontalCount):
                    case nameof(VerticalCount):
                        // Count changes first add or delete clones (Copy mode only), then place
                        // them, then return focus to the dialog window.
                        UpdateShape();
                        UpdateShapesLocation();
                        _mWindow?.Activate();
                        break;
                    case nameof(HorizontalSpace):
                    case nameof(VerticalSpace):
                    case nameof(HorizontalAngle):
                    case nameof(VerticalAngle):
                    case nameof(IncludeShapeSizeInSpace):
                    case nameof(Unit):
                        UpdateShapesLocation();
                        break;
                }

                IsBusy = false;
                return Task.CompletedTask;
            }, "Matrix Layout");
        }

        private void BindSelection(Microsoft.Office.Interop.PowerPoint.Selection selection)
        {
            // While this is set, ActivationContext_SelectionChanged ignores selection events.
            IsBusy = true;

            // A null argument, as passed from InitializeViewModel and the layout retry, means the
            // active window's current selection.
            if (selection == null) selection = ActiveWindow?.Selection;
            var sRange = selection?.GetSelectedShapeRange(false);

            // An empty or missing selection hides the editor and forgets the additional shapes;
            // clones already on the slide are left in place.
            if (sRange == null || sRange.Count == 0)
            {
                IsEditorVisible = false;
                _mMode = NewShapeMode.None;
                _mAdditionalShapes.Clear();
                SelectedShape = null;
            }
            else
            {
                var count = sRange.Count;

                IsEditorVisible = true;
                _mParent = sRange.Parent;
                // COM collections are 1-based, so index 1 is the first selected shape, which
                // becomes the origin.
                SelectedShape = sRange[1];
                if (count == 1)
                {
                    _mMode = NewShapeMode.Copy;
                    _mAdditionalShapes.Clear();
                }
                else if (count > 1)
                {
                    _mMode = NewShapeMode.Move;
                    // The remaining selected shapes, in selection order, become the cells after
                    // the origin; nothing is cloned.
                    _mAdditionalShapes = sRange.OfType<Microsoft.Office.Interop.PowerPoint.Shape>().Skip(1).ToList();
                }
            }

            PrepareChangeApplicationScope();

            IsBusy = false;
        }

        private void UpdateShapeLocationInfo()
        {
            // This is a no-op while no shape is bound, so the cache keeps the last origin's
            // values.
            if (_mSelectedShape == null) return;

            _mShapeWidth = _mSelectedShape.Width;
            _mShapeHeight = _mSelectedShape.Height;
            _mShapeTop = _mSelectedShape.Top;
            _mShapeLeft = _mSelectedShape.Left;
        }

        private void PrepareChangeApplicationScope()
        {
            switch (_mMode)
            {
                case NewShapeMode.Copy:
                    IsOrientationVisible = false;
                    IsHorizontalCountVisible = true;
                    IsVerticalCountVisible = true;
                    break;
                case NewShapeMode.Move:
                    IsOrientationVisible = true;
                    // Only the count that sets the wrap length is editable: the per-row count for
                    // Horizontal and the per-column count for Vertical.
                    IsHorizontalCountVisible = _mOrientation == MatrixOrientation.Horizontal;
                    IsVerticalCountVisible = _mOrientation == MatrixOrientation.Vertical;
                    break;
                case NewShapeMode.None:
                default:
                    break;
            }
        }

        private void UpdateShape()
        {
            // Only Copy mode clones. In Move mode the shape set comes from the selection, and the
            // counts only change wrapping.
            if (_mSelectedShape == null) return;
            if (_mMode != NewShapeMode.Copy)
            {
                return;
            }

            // Shapes is read by reflection because the parent is typed only as object here.
            var parentShapes = _mParent?.GetPropertyValue<Shapes>("Shapes");

            try
            {
                // The origin is copied on every call, so later pastes produce clones of its
                // current state.
                _mSelectedShape.TryCopy();
                _mPastedData = ClipboardGeneralHelper.GetClipboardDataObject();
            }
            catch (Exception)
            {
                // When the copy fails, the clipboard is reset to the last captured data object,
                // and a new origin is pasted at the cached position, replacing SelectedShape.
                Clipboard.Clear();
                if (_mPastedData != null)
                {
                    Clipboard.SetDataObject(_mPastedData);
                }
                SelectedShape = parentShapes?.Paste()?[1];
                if (SelectedShape != null)
                {
                    SelectedShape.Left = _mShapeLeft;
                    SelectedShape.Top = _mShapeTop;
                }
            }

            // The origin fills one cell, so 3 × 2 gives 5 additional shapes; with 2 existing, 3
            // are pasted, and with 7 existing, the last 2 are deleted.
            var newTotalShapesCount = Convert.ToInt32(HorizontalCount * VerticalCount - 1);
            // Null entries are dropped before counting, so the comparison uses live entries only.
            _mAdditionalShapes = _mAdditionalShapes.Where(shape => shape != null).ToList();
            var currentTotalShapesCount = _mAdditionalShapes.Count;
            if (newTotalShapesCount > currentTotalShapesCount)
            {
                for (var i = currentTotalShapesCount; i < newTotalShapesCount; i++)
                {
                    var newItem = parentShapes?.Paste()?[1];
                    if (newItem != null)
                    {
                        _mAdditionalShapes.Add(newItem);
                    }
                }
            } else if (newTotalShapesCount < currentTotalShapesCount)
            {
                // Deletes from the end of the list, so earlier cells keep their grid positions.
                for (var i = currentTotalShapesCount; i > newTotalShapesCount; i--)
                {
                    var itemToBeDeleted = _mAdditionalShapes[i - 1];
                    itemToBeDeleted.Delete();
                    _mAdditionalShapes.Remove(itemToBeDeleted);
                }
            }

            var currentShape = _mSelectedShape;
            if (currentShape == null) return;
            // Leaves the origin selected again after the pastes and deletions.
            currentShape.TrySelect(true);
        }

        private void UpdateShapesLocation()
        {
            try
            {
                if (_mSelectedShape == null) return;
                // 4·atan(1) equals π, used to convert the degree angles to radians.
                var freeSpace = (4 * Math.Atan(1));

                // Without the shape size included, the step is the gap plus the shape size, pushed
                // away from zero; with Unit Point, width 100 and HorizontalSpace -10, the step is
                // -110. With it included, the step is the space value alone.
                var scaleWidth = IncludeShapeSizeInSpace ? 0f : _mSelectedShape.Width;
                var scaleHeight = IncludeShapeSizeInSpace ? 0f : _mSelectedShape.Height;
                var horizontalSpace = ToProperUnit(HorizontalSpace, isHorizontal: true);
                var verticalSpace = ToProperUnit(VerticalSpace, isHorizontal: false);
                if (horizontalSpace < 0)
                {
                    horizontalSpace -= scaleWidth;
                }
                else
                {
                    horizontalSpace += scaleWidth;
                }

                if (verticalSpace < 0)
                {
                    verticalSpace -= scaleHeight;
                }
                else
                {
                    verticalSpace += scaleHeight;
                }

                // The column step is space·(cos, sin) of HorizontalAngle, and the row step is
                // space·(sin, cos) of VerticalAngle, so at 0° columns move right and rows move
                // down.
                var offsetY = horizontalSpace * Math.Sin(HorizontalAngle / 180 * freeSpace);
                var offsetX = horizontalSpace * Math.Cos(HorizontalAngle / 180 * freeSpace);
                var gaffectY = verticalSpace * Math.Cos(VerticalAngle / 180 * freeSpace);
                var gaffectX = verticalSpace * Math.Sin(VerticalAngle / 180 * freeSpace);

                var count = _mAdditionalShapes.Count;
                switch (Orientation)
                {
                    case MatrixOrientation.Horizontal:
                        for (var i = 1; i <= count; i++)
                        {
                            var row = _mAdditionalShapes[i - 1];
                            // A null entry ends the layout for it and all later shapes.
                            if (row == null) return;
                            // Cell i (the origin is 0) sits at column i mod HorizontalCount and
                            // row floor(i / HorizontalCount). With HorizontalCount 3, i = 4 gives
                            // column 1, row 1, placed one column step and one row step from the
                            // origin.
                            var mod = i % HorizontalCount;
                            var rows = Math.Floor(i / HorizontalCount);

                            row.Left = (float)(_mShapeLeft + (mod * offsetX) + (rows * gaffectX));
                            row.Top = (float)(_mShapeTop + (mod * offsetY) + (rows * gaffectY));
                        }
                        break;
                    case MatrixOrientation.Vertical:
                        for (var i = 1; i <= count; i++)
                        {
                            var col = _mAdditionalShapes[i - 1];
                            if (col == null) return;
                            // Mirrors the Horizontal case, filling columns first. With
                            // VerticalCount 2, i = 3 gives column 1, row 1.
                            var cols = Math.Floor(i / VerticalCount);
                            var mod = i % VerticalCount;

                            col.Left = (float)(_mShapeLeft + (cols * offsetX) + (mod * gaffectX));
                            col.Top = (float)(_mShapeTop + (cols * offsetY) + (mod * gaffectY));
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The layout is retried once after rebinding to the current selection.
                _mLogger.LogError(ex, "Failed to arrange the shapes.");
                // A failure during the retry is only logged. The flag is cleared in finally, so a
                // later failure can retry again.
                if (_mIsRetryingLayout) return;
                _mIsRetryingLayout = true;
                try
                {
                    BindSelection(null);
                    UpdateShape();
                    UpdateShapesLocation();
                }
                finally
                {
                    _mIsRetryingLayout = false;
                }
            }

        }

        /// <summary>
        /// Converts a space value to points. For example, ShapePercent 10 on a 200 pt wide shape
        /// gives 20 pt horizontally. Units not handled by the switch give 0.
        /// </summary>
        private double ToProperUnit(double value, bool isHorizontal)
        {
            var properValue = 0d;
            switch (Unit)
            {
                case Unit.Millimeter:
                    properValue = UnitConverter.MillimeterToPoint(value);
                    break;
                case Unit.Point:
                    properValue = value;
                    break;
                case Unit.ShapePercent:
                    properValue = isHorizontal ? value * _mShapeWidth / 100 : value * _mShapeHeight / 100;
                    break;
                case Unit.SlidePercent:
                    // Percentage of the parent's slide size, using the width for horizontal spaces
                    // and the height for vertical ones.
                    var size = SlideSizeHelper.GetSlideSize(_mParent);
                    properValue = isHorizontal ? value * size.Width / 100 : value * size.Height / 100;
                    break;
            }
            return properValue;
        }

        private void Reset()
        {
            // Spaces are set with IsBusy held, so selection events are ignored meanwhile; their
            // changes still reach the throttled handler.
            IsBusy = true;
            HorizontalSpace = 1;
            VerticalSpace = 1;
            IsBusy = false;
        }

        /// <summary>
        /// Runs with a busy dialog, through this.Try from OnApply. It re-reads the geometry, clones
        /// or trims (Copy mode only) and relays out, the same sequence as a count change.
        /// </summary>
        private Task Apply(BusyIndicatorDialogController controller)
        {
            controller.SetTitle("Matrix Layout");
            controller.SetMessage(Strings.MatrixLayoutGalleryBusyApplying);

            IsBusy = true;

            var app = Application;

            if (app != null)
                app.Activate();

            UpdateShapeLocationInfo();
            UpdateShape();
            UpdateShapesLocation();

            IsBusy = false;
            return Task.CompletedTask;
        }
    }
}
