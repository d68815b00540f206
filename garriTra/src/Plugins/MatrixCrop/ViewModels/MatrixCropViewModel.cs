/*
 * Splits one selected PowerPoint shape into a grid of cropped pieces. The view model follows the
 * user's selection and keeps a single eligible shape in SelectedShape, which controls whether the
 * editor shows. It gives the dialog row and column counts, gap percentages and their ranges. On
 * apply it copies the shape to the clipboard and deletes it. For each cell it then pastes a copy,
 * restores its geometry and intersects it with a cell rectangle, shifting any picture or pattern
 * fill so the pieces line up with the original image.
 */
namespace garriTra.Plugins.MatrixCrop.ViewModels;

using Helpers.ApplicationHelper;
using Helpers.ClipboardHelper;
using Helpers.SelectionHelper;
using Helpers.ShapesHelper;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using System.Windows;
using Themes.Extensions.Helpers;
using Themes.Extensions.Models;
using Vanara.Extensions.Reflection;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

public class MatrixCropViewModel : MetroFuncDialogModel
{
    private IMvxCommand applyCommand;
    private int horizontalCount;
    private double horizontalSpace = 0D;
    /// <summary>
    /// Set to true and false only by the two radio-button handlers below; while it is true,
    /// selection changes are ignored.
    /// </summary>
    private bool isAltKeyDown;
    /// <summary>
    /// True for the whole apply, so the selection changes caused by deleting, pasting and merging
    /// shapes do not replace SelectedShape mid-run.
    /// </summary>
    private bool isApplyLocked;
    private bool isEnabled;
    private Shape selectedShape;
    private int verticalCount;
    private double verticalSpace = 0D;
    private Window window;

    /// <summary>
    /// Limits and formats the dialog reads through the Count* and Space* properties; gaps are
    /// percentages of a cell's size, 0 to 500 in 0.1 steps.
    /// </summary>
    private readonly int countMax = 20;
    private readonly int countMin = 1;
    private readonly int countInterval = 1;
    private readonly string countStringFormat = "f0";
    private readonly double spaceMax = 500;
    private readonly double spaceMin = 0;
    private readonly double spaceInterval = 0.1;
    private readonly string spaceStringFormat = "f1";

    #region 构造函数

    public MatrixCropViewModel()
    {
        this.horizontalCount = 3;
        this.verticalCount = 3;
        this.horizontalSpace = 0;
        this.verticalSpace = 0;
    }
    #endregion

    #region 属性

    public Shape SelectedShape
    {
        get => this.selectedShape;
        set
        {
            // SetProperty returns false when the value is unchanged, so IsEditorVisible is
            // re-announced only on a real change.
            if (!SetProperty(ref this.selectedShape, value))
            {
                return;
            }
            RaisePropertyChanged(() => this.IsEditorVisible);
        }
    }

    public int CountMaximum => this.countMax;

    public int CountMinimum => this.countMin;

    public int CountInterval => this.countInterval;

    public string CountStringFormat => this.countStringFormat;

    public double SpaceMaximum => this.spaceMax;

    public double SpaceMinimum => this.spaceMin;

    public double SpaceInterval => this.spaceInterval;

    public string SpaceStringFormat => this.spaceStringFormat;

    public bool IsEnabled
    {
        get => this.isEnabled;
        set => SetProperty(ref this.isEnabled, value);
    }

    /// <summary>
    /// Has no setter of its own; its change notification is raised by the SelectedShape setter.
    /// </summary>
    public bool IsEditorVisible => this.SelectedShape != null;

    public int HorizontalCount
    {
        get => this.horizontalCount;
        set => SetProperty(ref this.horizontalCount, value);
    }

    public int VerticalCount
    {
        get => this.verticalCount;
        set => SetProperty(ref this.verticalCount, value);
    }

    /// <summary>
    /// Gap between columns as a percentage of the cell width; the apply divides it by 100.
    /// </summary>
    public double HorizontalSpace
    {
        get => this.horizontalSpace;
        set => SetProperty(ref this.horizontalSpace, value);
    }

    public double VerticalSpace
    {
        get => this.verticalSpace;
        set => SetProperty(ref this.verticalSpace, value);
    }
    #endregion

    #region 命令

    /// <summary>
    /// Created on first access and reused afterwards.
    /// </summary>
    public IMvxCommand ApplyCommand => this.applyCommand ?? (this.applyCommand = new MvxAsyncCommand(this.ExecuteApplyCommand));
    #endregion

    #region 方法

    private async Task ExecuteApplyCommand()
    {
        this.isApplyLocked = true;
        var documentWindow = this.ActiveWindow;
        var hasPictureFill = false;
        await this.Try(async controller =>
        {
            controller.SetCancelable(false);

            // 计算矩阵参数
            double horizontalSpaceRatio = this.HorizontalSpace / 100;  // 水平距离比
            double verticalSpaceRatio = this.VerticalSpace / 100;  // 垂直距离比
            var shape = this.SelectedShape;
            // rect places the grid cells, while visualRect is reapplied to every pasted copy
            // before it is cut.
            var rect = shape.GetActualRect();
            var visualRect = shape.GetRect();
            // For example, a width of 300 with 3 columns and a 10% gap gives 300 / (3 + 2 × 0.1) =
            // 93.75, so columns start at 0, 103.125 and 206.25, and the last one ends at 300.
            var cellWidth = ToRatioValue(rect.Width, this.HorizontalCount, horizontalSpaceRatio);  // 子形状宽度
            var cellHeight = ToRatioValue(rect.Height, this.VerticalCount, verticalSpaceRatio);  // 子形状高度
            var center = rect.GetCenter();
            var slide = documentWindow.GetViewSlide();
            // Returning here happens before interaction is turned off or the shape is deleted, so
            // the slide is left untouched.
            if (slide == null)
            {
                return;
            }

            // Interaction stays off until the apply ends; it is turned back on after Try, so a
            // failure in the loop does not leave it off.
            this.Application?.Interactive(false);
            documentWindow?.Selection.Unselect();

            var slideRect = new Rect();
            try
            {
                // If reading the fill type throws, hasPictureFill stays false; if FillBounds
                // throws after that, slideRect stays default and the per-cell fill shift is
                // skipped.
                hasPictureFill = shape.Fill.Type == MsoFillType.msoFillPicture
                                 || shape.Fill.Type == MsoFillType.msoFillPatterned;
                if (hasPictureFill)
                {
                    slideRect = shape.FillBounds();
                }
            }
            catch (Exception)
            {
            }
            var shapes = slide.GetPropertyValue<Shapes>("Shapes");
            var totalCount = this.HorizontalCount * this.VerticalCount;
            using (var clipboardManager = new ClipboardShapeManager())
            {
                if (shape != null)
                {
                    // The original is kept only on the clipboard from here on; every cell is
                    // pasted from this copy.
                    clipboardManager.Copy(shape);  // 暂存形状
                    shape.Delete();
                }

                for (int i = 0; i < this.VerticalCount; i++)
                {
                    for (int j = 0; j < this.HorizontalCount; j++)
                    {
                        // 处理形状偏移
                        double offsetX = j * cellWidth * (1 + horizontalSpaceRatio);
                        double offsetY = i * cellHeight * (1 + verticalSpaceRatio);

                        double x = rect.X + offsetX;
                        double y = rect.Y + offsetY;
                        int? countBefore = shapes?.Count;
                        if (shapes != null)
                        {
                            // Paste returns a range whose index is 1-based, so [1] is the single
                            // pasted shape.
                            var shapeCopy = clipboardManager.Paste(shapes)[1];
                            shapeCopy.RestoreRect(visualRect);
                            var shapeClip = shapes.AddShape(MsoAutoShapeType.msoShapeRectangle, (float)x, (float)y, (float)cellWidth, (float)cellHeight);
                            // Intersecting with shapeCopy as the primary shape keeps the copy's
                            // formatting, and only the part inside the cell rectangle remains.
                            shapes.Range(new[] { shapeCopy.Name, shapeClip.Name }).MergeShapes(MsoMergeCmd.msoMergeIntersect, shapeCopy);
                        }

                        int? countAfter = shapes?.Count;
                        // The cell is taken as the last shape, and only when the collection grew
                        // across paste, add and merge.
                        if (countAfter > countBefore && shapes != null)
                        {
                            var cell = shapes[countAfter];
                            if (hasPictureFill)
                            {
                                var point = cell.GetRect().GetCenter();
                                if (slideRect != default)
                                {
                                    // The fill is moved by the distance from this cell's center to
                                    // the original center. A cell whose center is 100 left of the
                                    // original center gets its fill bounds moved 100 to the right,
                                    // so the image stays where it was on the slide.
                                    var fillRect = new Rect(
                                        slideRect.X + (center.X - point.X),
                                        slideRect.Y + (center.Y - point.Y),
                                        slideRect.Width,
                                        slideRect.Height);
                                    cell.FillBounds(fillRect);
                                }
                            }
                            cell.LockAspectRatio = MsoTriState.msoFalse;
                        }

                        // Counts the cells done in row order; in a 3×3 grid, i = 1 and j = 2 give
                        // (3 + 2 + 1) / 9 ≈ 0.67.
                        controller.SetProgress(((this.HorizontalCount * i) + j + 1d) / totalCount);
                        // Yields between cells so the progress display can update.
                        await Task.Delay(1);
                    }
                }

                // The original shape is gone, so this re-reads the current selection, which
                // usually clears SelectedShape.
                this.UnShowEditor(documentWindow?.Selection);
            }
        }, "应用中...");
        this.Application?.Interactive(true);
        this.isApplyLocked = false;
    }

    /// <summary>
    /// The side length holds b cells plus b − 1 gaps of c times the cell size, so the cell size is
    /// a / (b + (b − 1)c).
    /// </summary>
    private static double ToRatioValue(double a, int b, double c) => a / (b + ((b - 1) * c));

    public override async Task InitializeViewModel()
    {
        await base.InitializeViewModel();
        // Follows PowerPoint's selection while the window is open, starting from the current one.
        if (this.Application != null)
        {
            this.Application.WindowSelectionChange += this.PowerPointApp_WindowSelectionChange;
        }
        this.UnShowEditor(this.ActiveWindow?.Selection);
    }

    public override async Task FinalizeViewModel()
    {
        if (this.Application != null)
        {
            // Unsubscribing stops the closed dialog from reacting to later selection changes.
            this.Application.WindowSelectionChange -= this.PowerPointApp_WindowSelectionChange;
        }
        await base.FinalizeViewModel();
    }

    private void FillRadioButton1_Checked(object sender, EventArgs e)
    {
        this.isAltKeyDown = true;
    }

    private void FillRadioButton2_Checked(object sender, EventArgs e)
    {
        this.isAltKeyDown = false;
    }

    private void PowerPointApp_WindowSelectionChange(Selection selection)
    {
        // Skipped during an apply, so the shape being processed is not replaced mid-run.
        if (!this.isAltKeyDown && !this.isApplyLocked)
        {
            this.UnShowEditor(selection);
        }
    }

    private void UnShowEditor(Selection selection = null)
    {
        // A null or empty selection falls through to clearing SelectedShape, which hides the
        // editor.
        var shapeRange = selection?.GetSelectedShapeRange(false);
        if (shapeRange != null && shapeRange.Count == 1)
        {
            var shape = shapeRange[1];
            var shapeType = shape.Type;
            // Only auto shapes, freeforms, pictures and linked pictures are accepted. Several
            // selected shapes, or any other type, clear SelectedShape.
            if (shapeType is MsoShapeType.msoAutoShape or MsoShapeType.msoFreeform
                or MsoShapeType.msoPicture or MsoShapeType.msoLinkedPicture)
            {
                this.SelectedShape = shape;
                return;
            }
        }

        this.SelectedShape = null;
    }
    #endregion

}
