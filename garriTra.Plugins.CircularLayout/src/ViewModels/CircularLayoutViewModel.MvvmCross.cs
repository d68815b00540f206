/*
 * Arranges PowerPoint shapes on a circle around the centre of the first selected shape, driven by
 * the dialog's bound settings. A property-change event is pushed into a subject, throttled and
 * replayed on the dispatcher. The replay opens an undo entry, records the centre shape's size and
 * centre, adds or deletes pasted copies when the count changes, and then recomputes every arranged
 * shape's size, position and rotation. A selection change rereads the selection, picks copy or
 * move mode and resets the count. The apply command runs the same backup, add/remove and layout
 * steps once.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Plugins.CircularLayout.Models;
using garriTra.Plugins.CircularLayout.Properties;
using garriTra.Theme.Extensions.Models;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Logging;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using Clipboard = System.Windows.Forms.Clipboard;
using IDataObject = System.Windows.Forms.IDataObject;
using SelectionShapeRangeHelper = garriTra.Helpers.SelectionHelper.ShapeRangeHelper;
using ShapesShapeRangeHelper = garriTra.Helpers.ShapesHelper.ShapeRangeHelper;
using garriTra.Theme.Extensions.Helpers;

namespace garriTra.Plugins.CircularLayout.ViewModels
{
    public partial class CircularLayoutViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Throttle window for property changes: a burst of edits, such as dragging a slider, ends
        /// in one layout pass after 50 ms with no further change.
        /// </summary>
        private static readonly TimeSpan RefreshInterval = TimeSpan.FromMilliseconds(50);

        private readonly IMvxLog m_Log;
        /// <summary>
        /// Property-change events are funnelled through this subject so the throttle and dispatcher
        /// hop in the constructor apply to all of them.
        /// </summary>
        private readonly Subject<PropertyChangedEventArgs> m_SubjectPropertyChanged;
        private IMvxCommand<Window> m_ApplyCommand;

        private CircularDirection m_CircularDirection;
        private CircularRotation m_CircularRotation;
        /// <summary>
        /// Clipboard data for the centre shape, kept so it can be put back on the clipboard and
        /// pasted when a fresh copy cannot be taken.
        /// </summary>
        private IDataObject m_DataObject;

        private int m_iCount;
        private int m_iCountMinimum;
        private int m_iCountMaximum;
        private double m_nStartAngle;
        private bool m_IsAddAutoRotation;
        private bool m_IsBusy;
        /// <summary>
        /// Set only during the single retry in refresh_shape_position, so a failing retry cannot
        /// start another one.
        /// </summary>
        private bool m_IsRetryingLayout;
        private bool m_IsAutoSize;
        private bool m_IsFixedValueEnabled;
        private bool m_IsEditorVisible;
        private bool m_IsShapeOverlapAllowed;
        private double m_nWidth;
        private double m_nHeight;
        /// <summary>
        /// Despite the names, m_nLeft and m_nTop hold the centre point of the first shape, not its
        /// top-left corner.
        /// </summary>
        private double m_nLeft;
        private double m_nTop;
        /// <summary>
        /// None when nothing is selected, Copy when one shape is selected and pasted copies are
        /// arranged, Move when several are selected and the existing extra shapes are arranged.
        /// </summary>
        private NewShapeMode m_NewShapeMode;
        private double m_nRadius;
        private Shape m_SelectedShape;
        /// <summary>
        /// Object that owns the selected shapes; its Shapes collection receives pasted copies and
        /// it supplies the slide size for slide-relative radii.
        /// </summary>
        private object m_SelectedShapeParent;
        /// <summary>
        /// Shapes placed on the circle; the centre shape is never part of this list.
        /// </summary>
        private List<Shape> m_SelectedShapes;
        private double m_nTotalAngle;
        private double m_nFixedValue;
        private Unit m_Unit;
        private readonly int m_iCountInterval;
        private readonly string m_strCountFormat;
        private readonly double m_nRadiusMinimum;
        private readonly double m_nRadiusMaximum;
        private readonly double m_nRadiusInterval;
        private readonly string m_strRadiusFormat;
        private readonly double m_nAngelMinimum;
        private readonly double m_nAngelMaximum;
        private readonly double m_nAngelInterval;
        private readonly string m_strAngelFormat;
        private readonly Type m_TypUnit;
        private readonly Type m_TypeCircularDirection;
        private readonly Type m_TypeCircularRotation;

        /// <summary>
        /// Sets the defaults shown in the dialog: a radius of 100 in shape percent, a full
        /// 360-degree sweep, a fixed rotation of 36, and the ranges and display formats of the
        /// count, radius and angle editors.
        /// </summary>
        public CircularLayoutViewModel(IMvxLog log)
        {
            m_Unit = Unit.ShapePercent;
            m_TypUnit = typeof(Unit);
            m_iCountInterval = 1;
            m_strCountFormat = "{0:0}";
            m_nRadiusMinimum = 0;
            m_nRadiusMaximum = 500;
            m_nRadiusInterval = 0.1;
            m_strRadiusFormat = "{0:0.0}";
            m_nAngelMinimum = 0;
            m_nAngelMaximum = 360;
            m_nAngelInterval = 0.1;
            m_strAngelFormat = "{0:0.0}";
            m_TypeCircularDirection = typeof(CircularDirection);
            m_TypeCircularRotation = typeof(CircularRotation);
            m_Log = log;
            Header = Resources.RibbonButtonCircularLayout_Label;
            m_nFixedValue = 36;
            m_nTotalAngle = 360;
            m_nRadius = 100;
            m_IsEditorVisible = false;
            m_SelectedShapes = new List<Shape>();
            m_SubjectPropertyChanged = new Subject<PropertyChangedEventArgs>();
            // ObserveOnDispatcher keeps the PowerPoint calls of the handler on the UI thread,
            // because Throttle emits on a timer thread.
            m_SubjectPropertyChanged
                .Throttle(RefreshInterval)
                .ObserveOnDispatcher()
                .Subscribe(PropertyChanged_Handler);
        }

        private bool IsBusy => m_IsBusy;

        public int CountMinimum
        {
            get => m_iCountMinimum;
            set => SetProperty(ref m_iCountMinimum, value);
        }

        public int CountMaximum
        {
            get => m_iCountMaximum;
            set => SetProperty(ref m_iCountMaximum, value);
        }

        public int CountInterval => m_iCountInterval;

        public string CountStringFormat => m_strCountFormat;

        public double RadiusMinimum => m_nRadiusMinimum;

        public double RadiusMaximum => m_nRadiusMaximum;

        public double RadiusInterval => m_nRadiusInterval;

        public string RadiusStringFormat => m_strRadiusFormat;

        public double AngleMinimum => m_nAngelMinimum;

        public double AngleMaximum => m_nAngelMaximum;

        public double AngelInterval => m_nAngelInterval;

        public string AngelStringFormat => m_strAngelFormat;

        public bool IsEditorVisible
        {
            get => m_IsEditorVisible;
            set => SetProperty(ref m_IsEditorVisible, value);
        }

        /// <summary>
        /// Number of shapes on the circle; a change here is the one setting that also adds or
        /// deletes copies before the layout.
        /// </summary>
        public int Count
        {
            get => m_iCount;
            set => SetProperty(ref m_iCount, value);
        }

        public double StartAngle
        {
            get => m_nStartAngle;
            set => SetProperty(ref m_nStartAngle, value);
        }

        public double TotalAngle
        {
            get => m_nTotalAngle;
            set => SetProperty(ref m_nTotalAngle, value);
        }

        public bool IsShapeOverlapAllowed
        {
            get => m_IsShapeOverlapAllowed;
            set => SetProperty(ref m_IsShapeOverlapAllowed, value);
        }

        public double Radius
        {
            get => m_nRadius;
            set => SetProperty(ref m_nRadius, value);
        }

        public Type UnitType => m_TypUnit;

        public Unit Unit
        {
            get => m_Unit;
            set => SetProperty(ref m_Unit, value);
        }

        public double FixedValue
        {
            get => m_nFixedValue;
            set => SetProperty(ref m_nFixedValue, value);
        }

        public Type CircularDirectionType => m_TypeCircularDirection;

        public CircularDirection CircularDirection
        {
            get => m_CircularDirection;
            set => SetProperty(ref m_CircularDirection, value);
        }

        public Type CircularRotationType => m_TypeCircularRotation;

        public CircularRotation CircularRotation
        {
            get => m_CircularRotation;
            set
            {
                // Returns early when the value did not change, so IsFixedValueEnabled is
                // recomputed and announced only on a real change.
                if (!SetProperty(ref m_CircularRotation, value))
                {
                    return;
                }

                // The fixed-value editor applies only to ZeroDegree; the field is written
                // directly, so the change is raised by hand.
                m_IsFixedValueEnabled = CircularRotation == CircularRotation.ZeroDegree;
                RaisePropertyChanged(nameof(IsFixedValueEnabled));
            }
        }

        public bool IsFixedValueEnabled
        {
            get => m_IsFixedValueEnabled;
            set => SetProperty(ref m_IsFixedValueEnabled, value);
        }

        public bool IsAddAutoRotation
        {
            get => m_IsAddAutoRotation;
            set => SetProperty(ref m_IsAddAutoRotation, value);
        }

        public bool IsAutoSize
        {
            get => m_IsAutoSize;
            set => SetProperty(ref m_IsAutoSize, value);
        }

        public Shape SelectedShape
        {
            get => m_SelectedShape;
            set
            {
                // A new first shape resets Count to 0, so the copies and count of the previous
                // shape are not carried over.
                if (!SetProperty(ref m_SelectedShape, value))
                {
                    return;
                }

                RefreshSelectedShape();
            }
        }

        public IMvxCommand<Window> ApplyCommand
        {
            // Created lazily on first access and reused afterwards.
            get => m_ApplyCommand ?? (m_ApplyCommand = new MvxCommand<Window>(ApplyCommand_Handler));
        }

        public override async Task InitializeViewModel()
        {
            await this.Try(InitializeViewModelResult, $"fail to apply circular layout");
        }

        /// <summary>
        /// async void because a command cannot await; failures are reported through Try with its
        /// message instead of escaping.
        /// </summary>
        private async void ApplyCommand_Handler(Window o)
        {
            await this.Try(ApplyCommandResult, $"fail to apply circular layout");
        }

        /// <summary>
        /// Forwards each event into the subject rather than acting at once, so it passes through
        /// the throttle.
        /// </summary>
        private void PropertyChanged_Handler(object o, PropertyChangedEventArgs s)
        {
            m_SubjectPropertyChanged.OnNext(s);
        }

        private void PropertyChanged_Handler(PropertyChangedEventArgs o)
        {
            try
            {
                // One undo entry per throttled change, so a single undo reverts the whole layout
                // pass.
                UndoHelper.NewUndoEntry(Application);

                SetBusy(true);
                // The centre must be captured before copies are pasted or shapes move, because the
                // layout positions everything from these stored values.
                backup_shape_position();
                // Property names not listed here, such as IsEditorVisible or Count limits, cause
                // no layout work.
                switch (o.PropertyName)
                {
                    case nameof(Count):
                        add_remove_shape();
                        refresh_shape_position();
                        break;
                    case nameof(StartAngle):
                    case nameof(TotalAngle):
                    case nameof(IsShapeOverlapAllowed):
                    case nameof(Radius):
                    case nameof(Unit):
                    case nameof(FixedValue):
                    case nameof(CircularDirection):
                    case nameof(CircularRotation):
                    case nameof(IsAddAutoRotation):
                    case nameof(IsAutoSize):
                        refresh_shape_position();
                        break;
                }

                SetBusy(false);
            }
            catch (Exception ex)
            {
                m_Log.Error(ex, $"fail to apply circular layout");
                // Busy is cleared on failure too, so later selection changes are not ignored.
                SetBusy(false);
            }
        }

        private void OnSelectionChange(Selection o)
        {
            // Selection events raised while the code is pasting, deleting or selecting shapes
            // itself are ignored, so that work does not rebuild the mode or reset the count.
            if (IsBusy)
            {
                return;
            }

            // The refresh is queued on the main thread because it reads the selection and sets
            // bound properties.
            Mvx.IoCProvider
                .Resolve<IMvxMainThreadAsyncDispatcher>()
                .ExecuteOnMainThreadAsync(() => RefreshSelectedShapes(o), true);
        }

        private void RefreshSelectedShapes(Selection o)
        {
            SetBusy(true);

            // A null argument, as in the retry path, falls back to the active window's current
            // selection.
            var oSelection = o ?? ActiveWindow?.Selection;
            var oShpRng = oSelection != null ? SelectionShapeRangeHelper.GetSelectedShapeRange(oSelection, false) : null;
            if (oShpRng == null || oShpRng.Count == 0)
            {
                IsEditorVisible = false;
                m_NewShapeMode = NewShapeMode.None;
                m_SelectedShapes.Clear();
                SelectedShape = null;
            }
            else
            {
                int iCount = oShpRng.Count;
                IsEditorVisible = true;
                m_SelectedShapeParent = oShpRng.Parent;
                // Shape ranges are 1-based: item 1 becomes the centre shape, and setting it resets
                // Count to 0 when it changes.
                SelectedShape = oShpRng[1];
                if (iCount == 1)
                {
                    // With one shape, copies are pasted on demand, so the count may go from 0 to
                    // 100.
                    m_NewShapeMode = NewShapeMode.Copy;
                    m_SelectedShapes.Clear();
                    CountMinimum = 0;
                    CountMaximum = 100;
                }
                else
                {
                    m_NewShapeMode = NewShapeMode.Move;
                    // With several shapes the rest are arranged as they are; for 5 selected shapes
                    // the list holds 4, and Count ranges from 1 to 4.
                    m_SelectedShapes = oShpRng.OfType<Shape>().Skip(1).ToList();
                    CountMinimum = 1;
                    CountMaximum = iCount - 1;
                }
            }

            SetBusy(false);
        }

        private void backup_shape_position()
        {
            if (SelectedShape == null)
            {
                return;
            }
            m_nWidth = SelectedShape.Width;
            m_nHeight = SelectedShape.Height;
            // Centre from top-left plus half the size: Left 100 and Width 40 give a centre x of
            // 120.
            m_nLeft = SelectedShape.Left + m_nWidth / 2;
            m_nTop = SelectedShape.Top + m_nHeight / 2;
        }

        private void add_remove_shape()
        {
            // Only copy mode creates or deletes shapes; move mode leaves the selected shapes as
            // they are.
            if (m_NewShapeMode != NewShapeMode.Copy)
            {
                return;
            }

            var oShapes = InvokeHelper.InvokeGetProperty<Shapes>(m_SelectedShapeParent, "Shapes", true);
            try
            {
                // Copies the centre shape to a data object so each paste below produces a
                // duplicate of it.
                m_DataObject = ClipboardShapeHelper.GetClipboardDataObject(SelectedShape);
            }
            catch (Exception)
            {
                // When copying fails, the last good data object is put back on the clipboard,
                // pasted as the new centre shape and placed on the stored centre.
                Clipboard.Clear();
                Clipboard.SetDataObject(m_DataObject);
                m_SelectedShape = ClipboardShapeHelper.TryPaste(oShapes)[1];
                m_SelectedShape.Left = (float)(m_nLeft - m_nWidth / 2);
                m_SelectedShape.Top = (float)(m_nTop - m_nHeight / 2);
            }

            // The list is passed through the helper before counting, and the count is taken from
            // its result.
            m_SelectedShapes = ShapesShapeRangeHelper.GetExistsShapes(m_SelectedShapes);
            int iOriginalShapeCount = m_SelectedShapes.Count;
            // Example: Count 5 with 3 copies left pastes two more; each paste takes item 1 of the
            // pasted range.
            if (m_iCount > iOriginalShapeCount)
            {
                for (int i = iOriginalShapeCount; i < m_iCount; i++)
                {
                    var oShp = ClipboardShapeHelper.TryPaste(oShapes)[1];
                    if (oShp != null)
                    {
                        m_SelectedShapes.Add(oShp);
                    }
                }
            }
            else if (m_iCount < iOriginalShapeCount)
            {
                // Example: Count 1 with 3 copies deletes the copies at indexes 2 and 1, removing
                // from the end of the list.
                for (int i = iOriginalShapeCount; i > m_iCount; i--)
                {
                    var oShp = m_SelectedShapes[i - 1];
                    oShp.Delete();
                    m_SelectedShapes.Remove(oShp);
                }
            }

            // Reselects the centre shape, since pasting changes the selection.
            SelectionShapeRangeHelper.TrySelect(SelectedShape, true);
        }

        /// <summary>
        /// Places each arranged shape on the circle, resizing it and setting its rotation; on an
        /// error it rebuilds the state and tries once more.
        /// </summary>
        private void refresh_shape_position()
        {
            try
            {
                if (SelectedShape == null)
                {
                    return;
                }

                // 4·atan(1) equals π, used for degree-to-radian conversion.
                var nPI = 4 * Math.Atan(1);
                var nRadius = DistanceConverter();
                // By default the step spreads Count shapes over TotalAngle without touching the
                // end, so with 360 degrees and 4 shapes the step is 90 and the last shape sits at
                // 270. Count 0 gives a step of 0, so no division by zero takes place.
                var nAngleStep = Count > 0 ? TotalAngle / Count : 0;
                double nNewWidth = m_nWidth, nNewHeight = m_nHeight;
                if (Count > 1)
                {
                    // Spreads the shapes so the first and last sit at both ends of the sweep: 3
                    // shapes over 180 degrees give a step of 90, at 0, 90 and 180.
                    if (IsShapeOverlapAllowed)
                    {
                        nAngleStep = TotalAngle / (Count - 1);
                    }

                    if (IsAutoSize)
                    {
                        // Width becomes the chord between neighbouring positions: radius 100 and
                        // step 90 give 2·100·sin 45° ≈ 141.4.
                        nNewWidth = 2 * nRadius * Math.Sin(nAngleStep / 2 / 180 * nPI);
                        // Height keeps the original aspect ratio: a 40×20 shape with new width
                        // 141.4 gets height 70.7; a zero width keeps the old height.
                        nNewHeight = m_nWidth != 0 ? m_nHeight * nNewWidth / m_nWidth : m_nHeight;
                    }
                }

                // The loop walks the list of arranged shapes, so its length, not Count, decides
                // how many shapes are moved.
                var iShpCount = m_SelectedShapes.Count;
                for (int i = 1; i <= iShpCount; i++)
                {
                    var oShp = m_SelectedShapes[i - 1];
                    var nAngle = .0;
                    switch (CircularDirection)
                    {
                        case CircularDirection.Clockwise:
                            nAngle = StartAngle + (i - 1) * nAngleStep;
                            break;
                        case CircularDirection.CounterClockwise:
                            nAngle = StartAngle - (i - 1) * nAngleStep;
                            break;
                    }

                    oShp.Width = (float)nNewWidth;
                    oShp.Height = (float)nNewHeight;
                    // Angle 0 places the shape a radius to the left of the centre and 90 a radius
                    // above it, because slide y grows downward; rising angles therefore run
                    // clockwise on screen.
                    oShp.Left = (float)(m_nLeft - Math.Cos(nAngle / 180 * nPI) * nRadius - nNewWidth / 2);
                    oShp.Top = (float)(m_nTop - Math.Sin(nAngle / 180 * nPI) * nRadius - nNewHeight / 2);
                    var nRotation = .0;
                    switch (CircularRotation)
                    {
                        case CircularRotation.NoRotate:
                            // NoRotate gives every shape the start angle as its rotation, whatever
                            // its position on the circle.
                            nRotation = StartAngle;
                            break;
                        case CircularRotation.AutoRotate:
                            // Turns each shape with its position: the shape at angle 0 gets
                            // rotation -90 and the one at 90 gets 0.
                            nRotation = nAngle - 90;
                            break;
                        case CircularRotation.ZeroDegree:
                            if (IsAddAutoRotation)
                            {
                                // ZeroDegree either uses FixedValue as a plain rotation, or adds
                                // it to the automatic rotation when IsAddAutoRotation is set.
                                nRotation = nAngle - 90 + FixedValue;
                            }
                            else
                            {
                                nRotation = FixedValue;
                            }

                            break;
                    }

                    oShp.Rotation = (float)nRotation;
                }
            }
            catch (Exception ex)
            {
                m_Log.Error(ex, $"fail to refresh shape position");
                if (m_IsRetryingLayout)
                {
                    return;
                }

                m_IsRetryingLayout = true;
                try
                {
                    // RefreshSelectedShapes sets SelectedShape again, which resets Count to 0 when
                    // the first shape has changed.
                    RefreshSelectedShapes(null);
                    // After a failure, the selection is read again and the copies are rebuilt before a
                    // second attempt. If that attempt fails too, the error is logged and no further
                    // attempt is made.
                    add_remove_shape();
                    refresh_shape_position();
                }
                finally
                {
                    m_IsRetryingLayout = false;
                }
            }
        }

        /// <summary>
        /// Converts Radius into points for the chosen unit; an unlisted unit leaves the distance at
        /// 0.
        /// </summary>
        private double DistanceConverter()
        {
            var nDistance = .0;
            switch (Unit)
            {
                case Unit.Millimeter:
                    nDistance = UnitConverter.MillimeterToPoint(Radius);
                    break;
                case Unit.Point:
                    nDistance = Radius;
                    break;
                case Unit.ShapePercent:
                    // Percent of the centre shape's width: Radius 100 with a 40 pt wide shape
                    // gives 40 pt.
                    nDistance = Radius * SelectedShape.Width / 100;
                    break;
                case Unit.SlidePercent:
                    // Percent of the slide width, taken from the slide that owns the selection.
                    var oSz = SlideSizeHelper.GetSlideSize(m_SelectedShapeParent);
                    nDistance = Radius * oSz.Width / 100;
                    break;
            }

            return nDistance;
        }

        private void RefreshSelectedShape()
        {
            SetBusy(true);
            // Count is reset inside the busy section, and selection events that arrive meanwhile
            // are ignored.
            Count = 0;
            SetBusy(false);
        }

        private async Task ApplyCommandResult()
        {
            // Runs the same backup, add/remove and layout steps as the throttled handler, once,
            // with busy cleared even on failure.
            SetBusy(true);
            try
            {
                UndoHelper.NewUndoEntry(Application);

                backup_shape_position();
                add_remove_shape();
                refresh_shape_position();
            }
            finally
            {
                SetBusy(false);
            }
            // Nothing is awaited above; this keeps the method's Task-returning form so Try can
            // call it.
            await Task.CompletedTask;
        }

        /// <summary>
        /// Initialisation is the base dialog's, run through Try so a failure is logged with its
        /// message.
        /// </summary>
        private Task InitializeViewModelResult()
        {
            return base.InitializeViewModel();
        }
    }
}
