/*
 * Arranges shapes evenly on a circle or an arc around a selected PowerPoint shape, driven by the
 * properties a dialog binds to. When one shape is selected, Count copies of it are made through
 * the clipboard. When several are selected, the first becomes the centre and the rest are moved.
 * Every property change is pushed into a subject that is throttled to 50 ms and handled on the
 * dispatcher, which lays the shapes out again; the Apply command runs the full rebuild. IsBusy is
 * raised around this work, so PowerPoint selection events that arrive during it are ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Plugins.CircularLayout.Models;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Mvx.Presenters;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using Vanara.Extensions.Reflection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.CircularLayout.ViewModels
{
    public class CircularLayoutViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Quiet period for the property subject: when several changes arrive within 50 ms, only
        /// the last one is handled.
        /// </summary>
        private static readonly TimeSpan ObserveDuration = TimeSpan.FromMilliseconds(50);

        private readonly ILogger _logger;
        /// <summary>
        /// Receives every PropertyChanged event of this view model; its throttled subscription in
        /// the constructor is what updates the slide.
        /// </summary>
        private readonly Subject<PropertyChangedEventArgs> _propertyChangedSubject;
        private readonly IMetroMvxWpfViewPresenter _presenter;

        private IMvxCommand<Window> _applyCommand;
        private CircularDirection _circularDirection;
        private CircularRotation _circularRotation;
        /// <summary>
        /// Clipboard content captured right after the selected shape is copied in Copy mode.
        /// </summary>
        private System.Windows.Forms.IDataObject _copiedShapeObject;
        private int _count;
        private int _countMaximum;
        private int _countMinimum;
        private double _fixedValue;
        private bool _isAddAutoRotation;
        private bool _isAutoSize;
        private bool _isEditorVisible;
        private bool _isFixedValueEnabled;
        private bool _isShapeOverlapAllowed;
        /// <summary>
        /// Width, height and centre point of the selected shape, captured by
        /// UpdateSelectedShapePosition before each layout; members are placed around this centre.
        /// </summary>
        private double _overlapHeight;
        private double _overlapWidth;
        private double _overlapXPosition;
        private double _overlapYPosition;
        /// <summary>
        /// Copy when one shape is selected (members are pasted copies), Move when several are
        /// (members are the other selected shapes), None with no selection.
        /// </summary>
        private NewShapeMode _newShapeMode;
        private double _radius;
        /// <summary>
        /// Centre shape of the layout; item 1 of the selected range.
        /// </summary>
        private Shape _selectedShape;
        /// <summary>
        /// Parent of the selected range; its Shapes collection is read by reflection, and it is
        /// passed to the slide size lookup.
        /// </summary>
        private object _selectedShapeObject;
        /// <summary>
        /// Shapes placed on the circle: the pasted copies in Copy mode, or the selected shapes
        /// after the first in Move mode.
        /// </summary>
        private List<Shape> _sourceShapes;
        private double _startAngle;
        private double _totalAngle;
        private Unit _unit;
        private Window _window;
        /// <summary>
        /// Set while ResetPositionAndRotation retries after an error, so a retry that fails again
        /// does not recurse.
        /// </summary>
        private bool _isRecovering;

        public CircularLayoutViewModel(ILogger logger, IMetroMvxWpfViewPresenter presenter)
        {
            // Default unit, so the default Radius of 100 equals the selected shape's width (see
            // ToPoint).
            _unit = Unit.ShapePercent;

            #region CountRange

            CountInterval = 1;
            CountStringFormat = @"{0:0}";

            #endregion

            #region RadiusRange

            RadiusMaximum = 500;
            RadiusInterval = 0.1;
            RadiusStringFormat = @"{0:0.0}";

            #endregion

            #region AngleRange

            AngleMaximum = 360;
            AngelInterval = 0.1;
            AngelStringFormat = @"{0:0.0}";

            #endregion

            UnitType = typeof(Unit);
            CircularDirectionType = typeof(CircularDirection);
            CircularRotationType = typeof(CircularRotation);

            _logger = logger;
            _presenter = presenter;

            Title = "Circular Layout";

            // Default rotation used by ZeroDegree when IsAddAutoRotation is off.
            _fixedValue = 36D;
            _totalAngle = 360;
            _radius = 100;
            _isEditorVisible = false;
            _sourceShapes = new List<Shape>();
            _propertyChangedSubject = new Subject<PropertyChangedEventArgs>();
            // Throttle passes on only the last change after 50 ms of quiet. ObserveOnDispatcher
            // runs the handler on the dispatcher of the thread that builds this view model.
            _propertyChangedSubject.Throttle(ObserveDuration).ObserveOnDispatcher().Subscribe(OnPropertyChangedThrottled);
        }

        /// <summary>
        /// Bounds for Count, set from the selection: 0 to 100 for one shape, and 1 to n−1 for n
        /// selected shapes.
        /// </summary>
        public int CountMinimum
        {
            get => _countMinimum;
            set => SetProperty(ref _countMinimum, value);
        }

        public int CountMaximum
        {
            get => _countMaximum;
            set => SetProperty(ref _countMaximum, value);
        }

        public int CountInterval { get; }

        public string CountStringFormat { get; }

        public double RadiusMinimum { get; }

        public double RadiusMaximum { get; }

        public double RadiusInterval { get; }

        public string RadiusStringFormat { get; }

        public double AngleMinimum { get; }

        public double AngleMaximum { get; }

        public double AngelInterval { get; }

        public string AngelStringFormat { get; }

        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value);
        }

        /// <summary>
        /// Number of members. In Copy mode it is how many copies exist after a change. In Move mode
        /// it only sets the angle step, while every selected member is still placed.
        /// </summary>
        public int Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        public double StartAngle
        {
            get => _startAngle;
            set => SetProperty(ref _startAngle, value);
        }

        public double TotalAngle
        {
            get => _totalAngle;
            set => SetProperty(ref _totalAngle, value);
        }

        public bool IsShapeOverlapAllowed
        {
            get => _isShapeOverlapAllowed;
            set => SetProperty(ref _isShapeOverlapAllowed, value);
        }

        public double Radius
        {
            get => _radius;
            set => SetProperty(ref _radius, value);
        }

        public Type UnitType { get; }

        public Unit Unit
        {
            get => _unit;
            set => SetProperty(ref _unit, value);
        }

        public double FixedValue
        {
            get => _fixedValue;
            set => SetProperty(ref _fixedValue, value);
        }

        public Type CircularDirectionType { get; }

        public CircularDirection CircularDirection
        {
            get => _circularDirection;
            set => SetProperty(ref _circularDirection, value);
        }

        public Type CircularRotationType { get; }

        public CircularRotation CircularRotation
        {
            get => _circularRotation;
            set
            {
                // Only a real change updates the enabled state of the fixed value; it is enabled
                // for ZeroDegree alone, and the view is told through IsFixedValueEnabled.
                if (!SetProperty(ref _circularRotation, value))
                {
                    return;
                }

                _isFixedValueEnabled = CircularRotation == CircularRotation.ZeroDegree;
                RaisePropertyChanged(nameof(IsFixedValueEnabled));
            }
        }

        public bool IsFixedValueEnabled
        {
            get => _isFixedValueEnabled;
            set => SetProperty(ref _isFixedValueEnabled, value);
        }

        public bool IsAddAutoRotation
        {
            get => _isAddAutoRotation;
            set => SetProperty(ref _isAddAutoRotation, value);
        }

        public bool IsAutoSize
        {
            get => _isAutoSize;
            set => SetProperty(ref _isAutoSize, value);
        }

        public Shape SelectedShape
        {
            get => _selectedShape;
            set
            {
                // Selecting a different centre shape sets Count back to 0 through Reset.
                if (!SetProperty(ref _selectedShape, value))
                {
                    return;
                }

                Reset();
            }
        }

        /// <summary>
        /// Created on first access and reused after that.
        /// </summary>
        public IMvxCommand<Window> ApplyCommand =>
            _applyCommand ?? (_applyCommand = new MvxCommand<Window>(Apply));

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Kept so the Count handler can bring the dialog back to the front after reselecting
            // the centre shape.
            _window = _presenter.GetHWndWindow(this)?.View;
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Removing the handler before adding it keeps a single subscription if initialization
            // runs more than once.
            PropertyChanged -= OnPropertyChanged;
            PropertyChanged += OnPropertyChanged;

            #region SelectionEvent

            if (Application != null)
            {
                Application.WindowSelectionChange -= OnPowerPointSelectionChangeInTask;
                Application.WindowSelectionChange += OnPowerPointSelectionChangeInTask;
            }

            #endregion
            
            // Reads the current PowerPoint selection once, so the editor matches what is already
            // selected when the dialog opens.
            OnPowerPointSelectionChanged(null);
        }

        public override async Task FinalizeViewModel()
        {
            // Unsubscribes so that PowerPoint selection events no longer reach this view model
            // after finalization.
            if (Application != null)
                Application.WindowSelectionChange -= OnPowerPointSelectionChangeInTask;
            await base.FinalizeViewModel();
        }

        private async void Apply(Window a)
        {
            await this.Try(ReloadAsync, "Apply");
        }

        /// <summary>
        /// Full rebuild used by Apply. It records an undo entry, captures the centre, makes or
        /// removes copies to match Count, then places and rotates every member. IsBusy is cleared
        /// in finally even if a step throws.
        /// </summary>
        private async Task ReloadAsync()
        {
            IsBusy = true;
            try
            {
                Application?.NewUndoEntry();
                UpdateSelectedShapePosition();
                MoveAndRotateShape();
                ResetPositionAndRotation();
            }
            finally
            {
                IsBusy = false;
            }

            await Task.CompletedTask;
        }

        private void OnPropertyChanged(object a, PropertyChangedEventArgs b)
        {
            // Every property change is queued here, including changes the handler ignores; the
            // filtering happens in OnPropertyChangedThrottled.
            _propertyChangedSubject.OnNext(b);
        }

        /// <summary>
        /// Runs on the dispatcher after the throttle. A Count change rebuilds the copies and then
        /// lays them out. The layout properties only reposition the shapes. Any other name, such as
        /// the Count bounds, only refreshes the captured centre. Exceptions are logged and IsBusy
        /// is cleared.
        /// </summary>
        private void OnPropertyChangedThrottled(PropertyChangedEventArgs a)
        {
            try
            {
                Application?.NewUndoEntry();
                IsBusy = true;
                UpdateSelectedShapePosition();

                switch (a.PropertyName)
                {
                    case nameof(Count):
                        MoveAndRotateShape();
                        ResetPositionAndRotation();
                        // After MoveAndRotateShape has reselected the centre shape, the dialog
                        // window is brought back to the front.
                        _window?.Activate();
                        break;
                    case nameof(StartAngle):
                    case nameof(TotalAngle):
                    case nameof(FixedValue):
                    case nameof(IsAutoSize):
                    case nameof(CircularDirection):
                    case nameof(IsAddAutoRotation):
                    case nameof(IsShapeOverlapAllowed):
                    case nameof(Radius):
                    case nameof(Unit):
                    case nameof(CircularRotation):
                        ResetPositionAndRotation();
                        break;
                }

                IsBusy = false;
            }
            catch (System.Exception exception)
            {
                _logger.LogError(exception, "");
                IsBusy = false;
            }
        }

        private void OnPowerPointSelectionChangeInTask(Selection a)
        {
            // Selection events that arrive while a layout or a selection update is running are
            // ignored, so selection changes made by this code do not rebuild the editor state.
            if (IsBusy)
            {
                return;
            }

            // PowerPoint raises this event; the update is moved to the main thread before it
            // touches view model state.
            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()
                .ExecuteOnMainThreadAsync(() => OnPowerPointSelectionChanged(a), true);
        }

        /// <summary>
        /// Rebuilds the editor state from the given selection, or from the active window's
        /// selection when a is null.
        /// </summary>
        private void OnPowerPointSelectionChanged(Selection a)
        {
            IsBusy = true;

            Selection selection = a;
            if (a == null)
            {
                selection = ActiveWindow?.Selection;
            }

            var range = selection?.GetSelectedShapeRange(false);
            if (range == null || range.Count == 0)
            {
                IsEditorVisible = false;

                _newShapeMode = NewShapeMode.None;

                _sourceShapes.Clear();
                SelectedShape = null;
            }
            else
            {
                var count = range.Count;

                IsEditorVisible = true;

                _selectedShapeObject = range.Parent;
                // PowerPoint collections are 1-based, so item 1 is the first selected shape, which
                // becomes the centre.
                SelectedShape = range[1];

                // Example: one selected shape gives Copy mode with 0 to 100 copies. Five selected
                // shapes give Move mode, with the last four as members and Count limited to 1 to
                // 4.
                if (count == 1)
                {
                    _newShapeMode = NewShapeMode.Copy;

                    _sourceShapes.Clear();
                    CountMinimum = 0;
                    CountMaximum = 100;
                }
                else
                {
                    _newShapeMode = NewShapeMode.Move;

                    _sourceShapes = range.OfType<Shape>().Skip(1).ToList();
                    CountMinimum = 1;
                    CountMaximum = count - 1;
                }
            }

            IsBusy = false;
        }

        private void UpdateSelectedShapePosition()
        {
            if (SelectedShape == null)
            {
                return;
            }

            #region 更新蒙版位置

            _overlapWidth = SelectedShape.Width;
            _overlapHeight = SelectedShape.Height;
            // Stores the centre rather than the corner: a shape at Left 100 with Width 50 has its
            // centre X at 125. The layout and the re-pasted centre both use these stored values.
            _overlapXPosition = SelectedShape.Left + _overlapWidth / 2D;
            _overlapYPosition = SelectedShape.Top + _overlapHeight / 2D;

            #endregion
        }

        /// <summary>
        /// Copy mode only: makes the number of pasted copies match Count, then reselects the centre
        /// shape. The selected shape is copied to the clipboard once, and each missing member is a
        /// paste into the parent's Shapes collection.
        /// </summary>
        private void MoveAndRotateShape()
        {
            if (_newShapeMode != NewShapeMode.Copy || _selectedShapeObject == null)
            {
                return;
            }

            // Shapes collection of the selection's parent, read by property name because the
            // parent is held as object.
            var shapes = _selectedShapeObject.GetPropertyValue<Shapes>("Shapes");
            if (shapes == null)
            {
                return;
            }

            try
            {
                SelectedShape?.TryCopy();
                _copiedShapeObject = ClipboardGeneralHelper.GetClipboardDataObject();
            }
            catch (Exception)
            {
                System.Windows.Forms.Clipboard.SetDataObject(_copiedShapeObject);
                _selectedShape = shapes.Paste()[1];
                _selectedShape.Left = (float)(_overlapXPosition - _overlapWidth / 2D);
                _selectedShape.Top = (float)(_overlapYPosition - _overlapHeight / 2D);
            }

            _sourceShapes = _sourceShapes.GetExistsShapes();

            var number = _sourceShapes.Count;
            // Example: with 2 copies and Count 5, three pastes are added. With 5 copies and Count
            // 2, the loop removes items 5, 4 and 3, working from the end.
            if (Count > number)
            {
                for (var index = number; index < Count; index++)
                {
                    var shape = shapes.Paste()[1];
                    if (shape != null)
                    {
                        _sourceShapes.Add(shape);
                    }
                }
            }
            else if (Count < number)
            {
                for (var index = number; index > Count; index--)
                {
                    var shape = _sourceShapes[index - 1];
                    shape.Delete();
                    _sourceShapes.Remove(shape);
                }
            }

            var shape1 = SelectedShape;
            if (shape1 == null)
            {
                return;
            }

            // Puts the PowerPoint selection back on the centre shape after the pastes.
            shape1.TrySelect(true);
        }

        /// <summary>
        /// Places each member on the circle and sets its size and rotation. Angles are in degrees
        /// and are turned into radians with the value computed below.
        /// </summary>
        private void ResetPositionAndRotation()
        {
            try
            {
                if (SelectedShape == null)
                {
                    return;
                }

                // 4·atan(1) equals π, used to turn degrees into radians.
                var radiusInBoundary = 4D * Math.Atan(1D);
                // Radius in points; ToPoint reads Radius in the current Unit.
                var radiusShapeMemberUnitConverted = ToPoint(SelectedShape, Unit, Radius);
                // Even spacing around the arc: with TotalAngle 360 and Count 4 the step is 90
                // degrees. When Count is 0 the step is taken as 0 so positions stay finite.
                var angleShapeMemberInterval = Count > 0 ? TotalAngle / Count : 0D;
                var fixedXShapeMemberPosition = _overlapWidth;
                var fixedYShapeMemberPosition = _overlapHeight;

                // With one member or none, the plain interval and the selected shape's size are
                // used as they are.
                if (Count > 1)
                {
                    if (IsShapeOverlapAllowed)
                    {
                        // With overlap allowed, members span from the first angle to the last
                        // inclusive: TotalAngle 360 and Count 4 give 120 degrees, so the fourth
                        // member lands on top of the first.
                        angleShapeMemberInterval = TotalAngle / (Count - 1);
                    }

                    if (IsAutoSize)
                    {
                        // Auto size makes each member as wide as the chord between neighbours: a
                        // radius of 100 pt and a 90 degree step give 2·100·sin 45° ≈ 141.4 pt.
                        fixedXShapeMemberPosition = 2D * radiusShapeMemberUnitConverted *
                                                    Math.Sin(angleShapeMemberInterval / 2D / 180D * radiusInBoundary);
                        // The height is scaled by the same factor as the width, which keeps the
                        // selected shape's aspect ratio. This divides by the selected shape's
                        // width; a zero width keeps the selected shape's height.
                        fixedYShapeMemberPosition = _overlapWidth != 0D
                            ? _overlapHeight * fixedXShapeMemberPosition / _overlapWidth
                            : _overlapHeight;
                    }
                }

                var total = _sourceShapes.Count;
                for (var index = 1; index <= total; index++)
                {
                    var shapeMember = _sourceShapes[index - 1];

                    var angle = 0D;
                    switch (CircularDirection)
                    {
                        case CircularDirection.Clockwise:
                            // The 90 degree offset puts the first member straight above the
                            // centre: cos 90° is 0 and sin 90° is 1, so Top is the centre Y minus
                            // the radius. Slide Top grows downward, so rising angles move members
                            // from the top toward the right, which is clockwise on screen.
                            angle = StartAngle + 90D + (index - 1) * angleShapeMemberInterval;
                            break;
                        case CircularDirection.CounterClockwise:
                            angle = StartAngle + 90D - (index - 1) * angleShapeMemberInterval;
                            break;
                    }

                    // Each member is centred on its point of the circle by subtracting half of its
                    // new width and height.
                    shapeMember.Width = (float)fixedXShapeMemberPosition;
                    shapeMember.Height = (float)fixedYShapeMemberPosition;
                    shapeMember.Left = (float)(_overlapXPosition -
                        Math.Cos(angle / 180D * radiusInBoundary) * radiusShapeMemberUnitConverted -
                        fixedXShapeMemberPosition / 2D);
                    shapeMember.Top = (float)(_overlapYPosition -
                        Math.Sin(angle / 180D * radiusInBoundary) * radiusShapeMemberUnitConverted -
                        fixedYShapeMemberPosition / 2D);

                    var rotation = 0D;
                    switch (CircularRotation)
                    {
                        case CircularRotation.NoRotate:
                            // NoRotate still applies a rotation. Every member gets the same
                            // StartAngle, so with StartAngle 0 none is rotated.
                            rotation = StartAngle;
                            break;
                        case CircularRotation.AutoRotate:
                            // Rotation follows position: the first member gets StartAngle, and
                            // each next one turns by the interval, so every member faces the same
                            // way relative to the centre.
                            rotation = angle - 90D;
                            break;
                        case CircularRotation.ZeroDegree:
                            if (IsAddAutoRotation)
                            {
                                // FixedValue is added on top of the automatic rotation.
                                rotation = angle - 90D + FixedValue;
                            }
                            else
                            {
                                rotation = FixedValue;
                            }

                            break;
                    }

                    shapeMember.Rotation = (float)rotation;
                }
            }
            catch (System.Exception a)
            {
                _logger.LogError(a, "");
                // Recovery path. A member may have been deleted on the slide, so the selection is
                // re-read, members are re-created, and the layout is done again. Recovery is tried
                // only once per failure.
                if (_isRecovering)
                {
                    return;
                }

                _isRecovering = true;
                try
                {
                    OnPowerPointSelectionChanged(null);
                    MoveAndRotateShape();
                    ResetPositionAndRotation();
                }
                finally
                {
                    _isRecovering = false;
                }
            }
        }

        /// <summary>
        /// Converts c from unit b to points. ShapePercent is a percentage of shape a's width, so
        /// 100 with a shape 50 pt wide gives 50 pt. SlidePercent uses the slide width, and a unit
        /// not listed gives 0.
        /// </summary>
        private double ToPoint(Shape a, Unit b, double c)
        {
            double value = 0D;
            switch (b)
            {
                case Unit.Millimeter:
                    value = UnitConverter.MillimeterToPoint(c);
                    break;
                case Unit.Point:
                    value = c;
                    break;
                case Unit.ShapePercent:
                    value = c * a.Width / 100D;
                    break;
                case Unit.SlidePercent:
                    var size = SlideSizeHelper.GetSlideSize(_selectedShapeObject);
                    value = c * size.Width / 100D;
                    break;
            }

            return value;
        }

        private void Reset()
        {
            // IsBusy is raised around the change, so selection events that arrive during it are
            // ignored.
            IsBusy = true;
            Count = 0;
            IsBusy = false;
        }
    }
}
