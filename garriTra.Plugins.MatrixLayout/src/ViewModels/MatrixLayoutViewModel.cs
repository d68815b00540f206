/*
 * Drives a PowerPoint dialog that lays shapes out in a grid, with the first selected shape as the
 * fixed first cell. LoadSelection picks the mode: a single selected shape is duplicated through
 * the clipboard to fill the grid, while any further selected shapes are moved into the remaining
 * cells in selection order. Each apply, and each throttled property change, first captures the
 * anchor's bounds. SyncShapeCount then adds or deletes copies to match the counts, and
 * ArrangeShapes positions every other shape by stepping along two angled axes from the anchor's
 * top-left corner. CaptureShapeBounds must run before the other two, because both the origin and
 * the ShapePercent spacing read the captured values.
 */
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Plugins.MatrixLayout.Models;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using Resources = garriTra.Plugins.MatrixLayout.Properties.Resources;
using Selection = Microsoft.Office.Interop.PowerPoint.Selection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
using Shapes = Microsoft.Office.Interop.PowerPoint.Shapes;
using ShapeRangeHelper = garriTra.Helpers.ShapesHelper.ShapeRangeHelper;

namespace garriTra.Plugins.MatrixLayout.ViewModels
{
    public partial class MatrixLayoutViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Quiet period for the property-change stream: after a burst of changes closer together
        /// than 50 ms, only the last change reaches RefreshOnPropertyChange.
        /// </summary>
        private static readonly TimeSpan ThrottleDelay = TimeSpan.FromMilliseconds(50.0);
        private readonly IMvxLog log;
        /// <summary>
        /// Receives change events from HandlePropertyChanged; the constructor throttles them and
        /// hands them to RefreshOnPropertyChange.
        /// </summary>
        private readonly Subject<PropertyChangedEventArgs> propertyChanges;
        private IMvxCommand applyCommand;
        /// <summary>
        /// Data object taken from the anchor shape, which is put back on the clipboard when
        /// SyncShapeCount has to paste the anchor itself again.
        /// </summary>
        private System.Windows.Forms.IDataObject clipboardData;
        private double horizontalSpace;
        private double horizontalCount;
        private double horizontalAngle;
        private bool isEditorVisible;
        private bool isHorizontalCountVisible;
        private bool isVerticalCountVisible;
        private bool isOrientationVisible;
        private bool isSuspended;
        /// <summary>
        /// Re-entrancy guard for the one-time recovery in ArrangeShapes, so a failure during
        /// recovery does not recurse again.
        /// </summary>
        private bool isRearranging;
        /// <summary>
        /// None when nothing is selected, Copy for a single selected shape, Move for several; this
        /// decides what SyncShapeCount and UpdateVisibility do.
        /// </summary>
        private NewShapeMode newShapeMode;
        private MatrixOrientation orientation;
        private Shape selectedShape;
        /// <summary>
        /// Parent of the selected shape range; SyncShapeCount reads its Shapes collection
        /// late-bound, and ToPoints reads its slide size.
        /// </summary>
        private object shapeParent;
        /// <summary>
        /// Grid cells after the anchor, in cell order: either pasted copies or the other selected
        /// shapes.
        /// </summary>
        private List<Shape> matrixShapes;
        /// <summary>
        /// Anchor bounds captured by CaptureShapeBounds; left and top are the grid origin, and
        /// width and height scale ShapePercent spacing.
        /// </summary>
        private double shapeHeight;
        private double shapeWidth;
        private float shapeLeft;
        private float shapeTop;
        private Unit unit;
        private double verticalCount;
        private double verticalAngle;
        private double verticalSpace;

        /// <summary>
        /// Counts run from 1 to 30 in whole steps, spacing from 0 to 500, and angles from -180 to
        /// 180 degrees. Spacing starts at 100 percent of the shape size, so adjacent cells start
        /// exactly one shape width or height apart.
        /// </summary>
        public MatrixLayoutViewModel(IMvxLog log) : base()
        {
            this.unit = Unit.ShapePercent;
            CountMinimum = 1;
            CountMaximum = 30;
            CountInterval = 1;
            SpaceMinimum = 0;
            SpaceMaximum = 500;
            SpaceInterval = 0.1;
            AngleMinimum = -180;
            AngleMaximum = 180;
            AngelInterval = 0.1;
            UnitType = typeof(Unit);

            this.log = log;
            this.Header = Resources.RibbonButtonMatrixLayout_Label;
            this.horizontalCount = 1;
            this.verticalCount = 1;
            this.horizontalSpace = 100;
            this.verticalSpace = 100;
            this.matrixShapes = new List<Shape>();
            this.isEditorVisible = false;
            this.propertyChanges = new Subject<PropertyChangedEventArgs>();
            // ObserveOnDispatcher marshals the throttled events back onto the dispatcher of the
            // constructing thread, because the Rx timer fires elsewhere and the refresh drives
            // PowerPoint and bound properties.
            this.propertyChanges.Throttle(ThrottleDelay).ObserveOnDispatcher().Subscribe(this.RefreshOnPropertyChange);
        }

        private bool IsSuspended
        {
            get { return this.isSuspended; }
        }

        public double CountMinimum { get; }

        public double CountMaximum { get; }

        public double CountInterval { get; }

        /// <summary>
        /// Counts are shown without decimals, while spacing and angles below are shown with one
        /// decimal place, matching their 0.1 intervals.
        /// </summary>
        public string CountStringFormat
        {
            get { return "{0:0}"; }
        }

        public double SpaceMinimum { get; }

        public double SpaceMaximum { get; }

        public double SpaceInterval { get; }

        public string SpaceStringFormat
        {
            get { return "{0:0.0}"; }
        }

        public double AngleMinimum { get; }

        public double AngleMaximum { get; }

        public double AngelInterval { get; }

        public string AngelStringFormat
        {
            get { return "{0:0.0}"; }
        }

        public bool IsEditorVisible
        {
            get { return this.isEditorVisible; }
            set { this.SetProperty(ref this.isEditorVisible, value); }
        }

        public bool IsOrientationVisible
        {
            get { return this.isOrientationVisible; }
            set { this.SetProperty(ref this.isOrientationVisible, value); }
        }

        public bool IsHorizontalCountVisible
        {
            get { return this.isHorizontalCountVisible; }
            set { this.SetProperty(ref this.isHorizontalCountVisible, value); }
        }

        public bool IsVerticalCountVisible
        {
            get { return this.isVerticalCountVisible; }
            set { this.SetProperty(ref this.isVerticalCountVisible, value); }
        }

        public MatrixOrientation Orientation
        {
            get { return this.orientation; }
            set { this.SetProperty(ref this.orientation, value); }
        }

        public Type OrientationType
        {
            get { return typeof(MatrixOrientation); }
        }

        public double HorizontalCount
        {
            get { return this.horizontalCount; }
            set { this.SetProperty(ref this.horizontalCount, value); }
        }

        public double VerticalCount
        {
            get { return this.verticalCount; }
            set { this.SetProperty(ref this.verticalCount, value); }
        }

        public double HorizontalSpace
        {
            get { return this.horizontalSpace; }
            set { this.SetProperty(ref this.horizontalSpace, value); }
        }

        public double VerticalSpace
        {
            get { return this.verticalSpace; }
            set { this.SetProperty(ref this.verticalSpace, value); }
        }

        public Type UnitType { get; }

        public Unit Unit
        {
            get { return this.unit; }
            set { this.SetProperty(ref this.unit, value); }
        }

        public double HorizontalAngle
        {
            get { return this.horizontalAngle; }
            set { this.SetProperty(ref this.horizontalAngle, value); }
        }

        public double VerticalAngle
        {
            get { return this.verticalAngle; }
            set { this.SetProperty(ref this.verticalAngle, value); }
        }

        public Shape SelectedShape
        {
            get { return this.selectedShape; }
            set
            {
                // Counts go back to 1 only when a different shape becomes the anchor; assigning
                // the same shape again keeps the user's grid size.
                if (!this.SetProperty(ref this.selectedShape, value))
                {
                    return;
                }

                this.ResetCounts();
            }
        }

        public IMvxCommand ApplyCommand
        {
            // The command is created on first access and reused after that.
            get { return this.applyCommand ?? (this.applyCommand = new MvxAsyncCommand(this.ApplyAsync)); }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
        }

        /// <summary>
        /// Runs the full pipeline under Try, which is given a progress dialog with a title and
        /// message, and labels failures with the text passed in.
        /// </summary>
        private async Task ApplyAsync()
        {
            await this.Try(
                dialog =>
                {
                    dialog.SetTitle(
                        garriTra.Theme.Extensions.Properties.Resources.PleaseBePatient);
                    dialog.SetMessage(
                        garriTra.Theme.Extensions.Properties.Resources.Applying);

                    this.WaitLoading(true);
                    // Opens a new undo entry so the changes from this apply are grouped for undo.
                    this.Application.NewUndoEntry();

                    // Capture must come first: both SyncShapeCount (placing a re-pasted anchor)
                    // and ArrangeShapes (origin and spacing) read the captured bounds.
                    this.CaptureShapeBounds();
                    this.SyncShapeCount();
                    this.ArrangeShapes();

                    this.WaitLoading(false);
                    return Task.CompletedTask;
                }, "fail to apply matrix layout");
        }

        /// <summary>
        /// Ignored while suspended; otherwise the selection is reloaded on the main thread through
        /// the MvvmCross dispatcher.
        /// </summary>
        private void OnSelectionChanged(Selection selection)
        {
            if (this.IsSuspended)
            {
                return;
            }

            Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>().ExecuteOnMainThreadAsync(() =>
            {
                this.LoadSelection(selection);
            });
        }

        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.propertyChanges.OnNext(e);
        }

        /// <summary>
        /// Does the same work as ApplyAsync, but only the steps the changed property needs. Because
        /// of the throttle, a count change followed within 50 ms by a spacing change arrives here
        /// only as the spacing change.
        /// </summary>
        private async void RefreshOnPropertyChange(PropertyChangedEventArgs e)
        {
            await this.Try(
                () =>
                {
                    this.Application.NewUndoEntry();
                    this.WaitLoading(true);
                    this.CaptureShapeBounds();

                    // Only a count change alters how many shapes exist; spacing, unit and angle
                    // changes only move shapes, and any other property falls through and does
                    // nothing.
                    switch (e.PropertyName)
                    {
                        case nameof(this.HorizontalCount):
                        case nameof(this.VerticalCount):
                            this.SyncShapeCount();
                            this.ArrangeShapes();
                            break;
                        case nameof(this.HorizontalSpace):
                        case nameof(this.VerticalSpace):
                        case nameof(this.Unit):
                        case nameof(this.HorizontalAngle):
                        case nameof(this.VerticalAngle):
                            this.ArrangeShapes();
                            break;
                        // Orientation changes which count is editable in Move mode, so visibility
                        // is refreshed before the shapes are repositioned.
                        case nameof(this.Orientation):
                            this.UpdateVisibility();
                            this.ArrangeShapes();
                            break;
                    }

                    this.WaitLoading(false);
                    return Task.CompletedTask;
                }, "fail to apply matrix layout");
        }

        /// <summary>
        /// Resolves the selection and resets or rebuilds the mode, anchor and shape list. Passing
        /// null reads the active window's selection, which is how ArrangeShapes recovers.
        /// </summary>
        private void LoadSelection(Selection selection)
        {
            this.WaitLoading(true);

            selection = selection ?? this.ActiveWindow?.Selection;

            var shapeRange = selection?.GetSelectedShapeRange();
            // An empty or missing selection clears all state and hides the editor.
            if (shapeRange == null || shapeRange.Count == 0)
            {
                this.IsEditorVisible = false;
                this.newShapeMode = NewShapeMode.None;
                this.matrixShapes.Clear();

                this.SelectedShape = null;
            }
            else
            {
                var count = shapeRange.Count;

                this.IsEditorVisible = true;

                this.shapeParent = shapeRange.Parent;
                // Shape ranges are 1-based, so index 1 is the first selected shape, which becomes
                // the anchor.
                this.SelectedShape = shapeRange[1];

                // With one shape the grid is filled by copies made later in SyncShapeCount, so any
                // shapes from an earlier selection are dropped.
                if (count == 1)
                {
                    this.newShapeMode = NewShapeMode.Copy;
                    this.matrixShapes.Clear();
                }
                else if (count > 1)
                {
                    // With several shapes the selection after the anchor becomes the grid. For
                    // example, four selected shapes give an anchor plus three cells.
                    this.newShapeMode = NewShapeMode.Move;
                    this.matrixShapes =
                        shapeRange.OfType<Shape>()
                            .Skip(1)
                            .ToList();
                }
            }

            this.UpdateVisibility();
            this.WaitLoading(false);
        }

        /// <summary>
        /// With no anchor the previously captured values are left in place.
        /// </summary>
        private void CaptureShapeBounds()
        {
            if (this.SelectedShape == null)
            {
                return;
            }

            this.shapeHeight = this.SelectedShape.Height;
            this.shapeWidth = this.SelectedShape.Width;
            this.shapeLeft = this.SelectedShape.Left;
            this.shapeTop = this.SelectedShape.Top;
        }

        /// <summary>
        /// Copy mode lets the user size both grid dimensions. Move mode shows only the count along
        /// the chosen orientation, because the fixed number of shapes fills the other one. None
        /// leaves the flags unchanged.
        /// </summary>
        private void UpdateVisibility()
        {
            switch (this.newShapeMode)
            {
                case NewShapeMode.Copy:
                    this.IsOrientationVisible = false;
                    this.IsHorizontalCountVisible = true;
                    this.IsVerticalCountVisible = true;
                    break;
                case NewShapeMode.Move:
                    this.IsOrientationVisible = true;
                    this.IsHorizontalCountVisible =
                        this.Orientation == MatrixOrientation.Horizontal;
                    this.IsVerticalCountVisible =
                        this.Orientation == MatrixOrientation.Vertical;
                    break;
            }
        }

        /// <summary>
        /// Only Copy mode creates or deletes shapes; in Move mode the grid is made only of the
        /// selected shapes.
        /// </summary>
        private void SyncShapeCount()
        {
            if (this.SelectedShape == null)
            {
                return;
            }

            if (this.newShapeMode == NewShapeMode.Copy)
            {
                // Shapes is read through a late-bound property call on the parent object, so the
                // same code serves whatever parent the range reports.
                var shapes = this.shapeParent.InvokeGetProperty<Shapes>("Shapes", true);
                try
                {
                    this.clipboardData = this.SelectedShape.GetClipboardDataObject();
                }
                catch (Exception)
                {
#pragma warning disable CS0618
                    // If the anchor's data cannot be read, the clipboard is reloaded with the data
                    // object held from earlier, and a fresh paste takes over as anchor at the
                    // captured position.
                    System.Windows.Forms.Clipboard.Clear();
                    System.Windows.Forms.Clipboard.SetDataObject(clipboardData);

                    this.SelectedShape = shapes?.TryPaste()[1];
                    if (this.SelectedShape != null)
                    {
                        this.SelectedShape.Left = this.shapeLeft;
                        this.SelectedShape.Top = this.shapeTop;
                    }
#pragma warning restore CS0618
                }

                // The anchor fills one cell, so a 3 x 2 grid needs 6 - 1 = 5 extra shapes.
                var targetCount = Convert.ToInt16((this.HorizontalCount * this.VerticalCount) - 1);
                // The list is refreshed through GetExistsShapes before it is counted, so the
                // comparison below uses the refreshed list.
                this.matrixShapes = this.matrixShapes.GetExistsShapes();
                var existingCount = this.matrixShapes.Count;

                if (targetCount > existingCount)
                {
                    for (var i = existingCount; i < targetCount; i++)
                    {
                        // Each paste adds the first pasted shape; a failed paste adds nothing, so
                        // the list can end up shorter than the target.
                        var pastedShape = shapes?.TryPaste()[1];
                        if (pastedShape != null)
                        {
                            this.matrixShapes.Add(pastedShape);
                        }
                    }
                }
                else if (targetCount < existingCount)
                {
                    // Surplus shapes are removed from the end. For example, with 5 existing and a
                    // target of 2, indexes 4, 3 and 2 are deleted, leaving the first two cells.
                    for (var i = existingCount; i > targetCount; i--)
                    {
                        var surplusShape = this.matrixShapes[i - 1];
                        surplusShape.Delete();
                        this.matrixShapes.Remove(surplusShape);
                    }
                }

                this.SelectedShape.TrySelect(true);
            }
        }

        /// <summary>
        /// Each grid cell offset is the column times the horizontal step plus the row times the
        /// vertical step, added to the anchor's captured top-left corner. Index 0, the anchor,
        /// never moves.
        /// </summary>
        private void ArrangeShapes()
        {
            try
            {
                if (this.SelectedShape == null)
                {
                    return;
                }

                // 4 * atan(1) equals pi and is used to convert degrees to radians.
                var pi = 4 * Math.Atan(1);
                var horizontalDistance = this.ToPoints(this.HorizontalSpace, true);
                var verticalDistance = this.ToPoints(this.VerticalSpace, false);

                // With both angles at 0, the horizontal step is (distance, 0) and the vertical
                // step is (0, distance). A horizontal angle of 90 turns each column step straight
                // down the slide, because Top grows downward.
                var horizontalStepX = horizontalDistance * Math.Cos((this.HorizontalAngle / 180) * pi);
                var horizontalStepY = horizontalDistance * Math.Sin((this.HorizontalAngle / 180) * pi);
                var verticalStepX = verticalDistance * Math.Sin((this.VerticalAngle / 180) * pi);
                var verticalStepY = verticalDistance * Math.Cos((this.VerticalAngle / 180) * pi);

                // A null entry stops positioning at that point, so later cells keep their old
                // positions.
                var shapeCount = this.matrixShapes.Count;
                switch (this.Orientation)
                {
                    case MatrixOrientation.Horizontal:
                        for (var i = 1; i <= shapeCount; i++)
                        {
                            var shape = this.matrixShapes[i - 1];
                            if (shape == null)
                            {
                                return;
                            }

                            // Cell numbering counts the anchor as cell 0. With HorizontalCount 3,
                            // i = 1 gives column 1 row 0, i = 3 gives column 0 row 1, and i = 5
                            // gives column 2 row 1.
                            var column = i % this.HorizontalCount;
                            var row = Math.Floor((double)i / this.HorizontalCount);

                            shape.Left =
                                (float)((this.shapeLeft + (column * horizontalStepX)) + (row * verticalStepX));
                            shape.Top =
                                (float)((this.shapeTop + (column * horizontalStepY)) + (row * verticalStepY));
                        }

                        break;
                    case MatrixOrientation.Vertical:
                        for (var i = 1; i <= shapeCount; i++)
                        {
                            var shape = this.matrixShapes[i - 1];
                            if (shape == null)
                            {
                                return;
                            }

                            // The vertical layout fills columns top to bottom. With VerticalCount
                            // 2, i = 1 gives column 0 row 1, and i = 2 gives column 1 row 0.
                            var column = Math.Floor((double)i / this.VerticalCount);
                            var row = i % this.VerticalCount;

                            shape.Left =
                                (float)((this.shapeLeft + (column * horizontalStepX)) + (row * verticalStepX));
                            shape.Top =
                                (float)((this.shapeTop + (column * horizontalStepY)) + (row * verticalStepY));
                        }

                        break;
                }
            }
            catch (Exception ex)
            {
                this.log.Error(ex, "fail to refresh shape position");

                // Recovery is tried once: the selection is reloaded from the active window, the
                // copy count is synced and the shapes are arranged again. The guard stops a second
                // failure from starting another round.
                if (this.isRearranging)
                {
                    return;
                }

                this.isRearranging = true;
                try
                {
                    this.LoadSelection(null);
                    this.SyncShapeCount();
                    this.ArrangeShapes();
                }
                finally
                {
                    this.isRearranging = false;
                }
            }
        }

        /// <summary>
        /// Converts a spacing value into points for the chosen unit. For ShapePercent with a
        /// 120-point-wide anchor, 50 gives 60 points horizontally. Any unit not listed gives 0.
        /// </summary>
        private double ToPoints(double value, bool isHorizontal)
        {
            double result = 0;
            switch (this.Unit)
            {
                case Unit.Millimeter:
                    result = UnitConverter.MillimeterToPoint(value);
                    break;
                case Unit.Point:
                    result = value;
                    break;
                case Unit.ShapePercent:
                    result =
                        isHorizontal
                            ? value * this.shapeWidth / 100
                            : value * this.shapeHeight / 100;
                    break;
                case Unit.SlidePercent:
                    // SlidePercent uses the parent slide's size, so 10 on a 960-point-wide slide
                    // gives 96 points.
                    var slideSize = this.shapeParent.GetSlideSize();
                    result =
                        isHorizontal
                            ? value * slideSize.Width / 100
                            : value * slideSize.Height / 100;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Both counts go back to 1, a single cell, and the change is wrapped in the loading
        /// indicator.
        /// </summary>
        private void ResetCounts()
        {
            this.WaitLoading(true);
            this.HorizontalCount = 1;
            this.VerticalCount = 1;
            this.WaitLoading(false);
        }
    }
}
