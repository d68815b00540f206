/*
 * View model for a PowerPoint eyedropper dialog that holds one chosen colour and applies it as
 * fill, outline or text colour to the current selection. Initialization subscribes to the
 * application's window selection change, records the active window's current selection and its
 * shape range, and loads the presentation's theme colours into a bindable list. Finalization
 * removes that subscription. Each apply command adds the colour to the presentation's extra
 * colours, recolours the selection, then reloads the theme colour list. The three apply commands
 * are enabled only while the selected shape range holds at least one shape.
 */
#nullable enable
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using ColorSpaces.Converters;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Helpers;
using garriTra.Models.OfficeColor;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using Microsoft.Extensions.Logging;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace garriTra.Plugins.Eyedropper.ViewModels;

public class EyedropperViewModel : MetroFuncDialogModel
{
    public EyedropperViewModel(ILogger logger)
    {
        _logger = logger;
        _selectedColor = Colors.Transparent;
    }

    #region Props

    public Color SelectedColor
    {
        get { return _selectedColor; }
        set
        {
            // Color is a struct, so this changes only the incoming copy and forces every stored
            // colour opaque; Transparent (#00FFFFFF) becomes opaque white. The field's initial
            // value bypasses this setter and stays transparent.
            value.A = 255;
            this.SetProperty(ref _selectedColor, value);
        }
    }

    public ShapeRange SelectedShapeRange
    {
        get { return _selectedShapeRange; }
        set
        {
            // SetProperty returns false when the range is unchanged, so can-execute is only
            // re-raised on a real change; the three apply commands read this range to decide if
            // they are enabled.
            if (!this.SetProperty(ref _selectedShapeRange, value)) return;
            ApplyFillCommand.RaiseCanExecuteChanged();
            ApplyLineCommand.RaiseCanExecuteChanged();
            ApplyTextCommand.RaiseCanExecuteChanged();
        }
    }
    
    public bool IsRecentColorsVisible
    {
        get
        {
            // Computed on each read; nothing raises it when the collection changes, so
            // UpdateRecentColors raises it explicitly.
            return OfficeRecentColors.Any();
        }
    }

    public ObservableCollection<OfficeColor> OfficeRecentColors
    {
        get => _officeRecentColors;
        set => SetProperty(ref _officeRecentColors, value);
    }

    #endregion Props

    #region Command

    public IMvxCommand ApplyFillCommand
    {
        get
        {
            // Built once on first read; the next two commands share the same enable rule.
            return _applyFillCommand ??= new MvxCommand(ApplyFillAction, IsRandomizeEnable);
        }
    }

    public IMvxCommand ApplyLineCommand
    {
        get
        {
            return _applyLineCommand ??= new MvxCommand(ApplyLineAction, IsRandomizeEnable);
        }
    }

    public IMvxCommand ApplyTextCommand
    {
        get
        {
            return _applyTextCommand ??= new MvxCommand(ApplyTextAction, IsRandomizeEnable);
        }
    }

    public IMvxCommand SetSelectedColorCommand
    {
        get
        {
            return _setSelectedColorCommand ??= new MvxCommand<OfficeColor>(SetSelectColorToSelectedColor);
        }
    }

    /// <summary>
    /// The optional parameters let InitializeViewModel call this with no arguments; any failure
    /// while loading colours is logged instead of thrown.
    /// </summary>
    private void SelectionEventsHandlerOnSelectionChanged(object a = null, EventArgs b = null)
    {
        try
        {
            UpdateRecentColors();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ErrorOnHandflingSelectionChanged");
        }
    }

    private void UpdateRecentColors()
    {
        var presentation = Application?.ActivePresentation;
        var result = OfficeColorHelper.GetThemeColors(presentation);
        // Clears and refills the existing collection instead of replacing it, so bindings keep the
        // same instance.
        OfficeRecentColors.Clear();
        foreach (var item in result)
        {
            OfficeRecentColors.Add(item);
        }
        this.RaisePropertyChanged(() => OfficeRecentColors);
        this.RaisePropertyChanged(() => IsRecentColorsVisible);
    }

    #endregion Command

    #region Methods

    public override async Task InitializeViewModel()
    {
        await base.InitializeViewModel();
        // Follows the selection of PowerPoint while the window is open, starting from the current
        // one, and lists the theme colours of the presentation.
        if (Application != null)
            Application.WindowSelectionChange += SelectionChanged;
        // Seeds the selection state from whatever is already selected, since the event fires only
        // on later changes.
        if (ActiveWindow != null)
            SelectionChanged(ActiveWindow.Selection);
        SelectionEventsHandlerOnSelectionChanged();
    }

    public override async Task FinalizeViewModel()
    {
        // Detaches the same handler attached at initialization, before base finalization runs.
        if (Application != null)
            Application.WindowSelectionChange -= SelectionChanged;
        await base.FinalizeViewModel();
    }

    private void ApplyTextAction()
    {
        try
        {
            // Any exception, from this call or the reload, is logged; after a failed apply the
            // colour list is not reloaded.
            IteratePickShapeAndApplyColor(ApplyRange.Text);
            UpdateRecentColors();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ErrorInApplyText");
        }
    }

    private void ApplyLineAction()
    {
        try
        {
            IteratePickShapeAndApplyColor(ApplyRange.Line);
            UpdateRecentColors();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ErrorInApplyLine");
        }
    }

    private void ApplyFillAction()
    {
        try
        {
            IteratePickShapeAndApplyColor(ApplyRange.Fill);
            UpdateRecentColors();
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "ErrorInApplyFill");
        }
    }

    private bool IsRandomizeEnable()
    {
        // A null range or one with Count 0 disables the apply commands.
        return SelectedShapeRange is { Count: > 0 };
    }

    private void SetSelectColorToSelectedColor(OfficeColor recentColor)
    {
        // Goes through the SelectedColor setter, so the picked colour is also forced opaque.
        SelectedColor = recentColor.Color.Color;
    }
    
    private void IteratePickShapeAndApplyColor(ApplyRange range)
    {
        var color = SelectedColor.ToRgb().ToLong();
        var presentation = ActivePresentation;
        // Skipped when no presentation is active; the shapes are still recoloured.
        presentation?.ExtraColors.Add(color);

        // No default branch: a value outside the three cases only adds the extra colour.
        switch (range)
        {
            case ApplyRange.Fill:
                ApplySelectShapeFillColor(color);
                break;
            case ApplyRange.Line:
                ApplySelectShapeLineColor(color);
                break;
            case ApplyRange.Text:
                ApplySelectShapeTextColor(color);
                break;
        }
    }

    private void ApplySelectShapeFillColor(int color)
    {
        var shapeRange = SelectedShapeRange;
        var isShape = shapeRange?.OfType<Shape>();

        // Solid() switches each fill to a solid fill before its colour is set; a shape that
        // rejects this is skipped without stopping the others.
        foreach (var shape in isShape)
        {
            try
            {
                shape.Fill.Solid();
                shape.Fill.ForeColor.RGB = color;
            }
            catch (Exception exception)
            {
                // skip
            }
        }
    }

    private void ApplySelectShapeLineColor(int color)
    {
        var shapeRange = SelectedShapeRange;
        var isShape = shapeRange?.OfType<Shape>();

        foreach (var shape in isShape)
        {
            // The outline is made visible so the colour shows on shapes that had none; unlike
            // fill, a failure here stops the loop and is logged by ApplyLineAction.
            shape.Line.Visible = MsoTriState.msoTrue;
            shape.Line.ForeColor.RGB = color;
        }
    }

    private void ApplySelectShapeTextColor(int color)
    {
        // Reads the selection kept by SelectionChanged, not SelectedShapeRange; any selection type
        // other than shapes or text changes nothing.
        switch (_selection?.Type)
        {
            // With shapes selected, both the selection's text range and every selected shape's
            // text frame are recoloured. The selection has a text range only for one shape with
            // text, so its failure does not stop the loop.
            case PpSelectionType.ppSelectionShapes:
                try { SetTextInShapeRangeFontColor(_selection.TextRange); } catch (Exception) { }
                foreach (var item in _selection.ShapeRange.OfType<Shape>())
                {
                    if (item.HasTextFrame != MsoTriState.msoTrue) continue;
                    SetTextInShapeRangeFontColor(item.TextFrame.TextRange);
                }
                break;
            case PpSelectionType.ppSelectionText:
                SetTextInShapeRangeFontColor(_selection.TextRange);
                break;
        }

        void SetTextInShapeRangeFontColor(TextRange textRange)
        {
            // The local function captures color from the enclosing method, so every branch writes
            // the same value.
            textRange.Font.Color.RGB = color;
        }
    }

    private void SelectionChanged(Selection selection)
    {
        _selection = selection;
        // Assigning through the property re-raises can-execute on the three apply commands when
        // the range changes.
        SelectedShapeRange = selection.GetSelectedShapeRange(true);
    }

    #endregion

    private readonly ILogger _logger;
    private IMvxCommand? _applyFillCommand;
    private IMvxCommand? _applyLineCommand;
    private ObservableCollection<OfficeColor> _officeRecentColors = new ObservableCollection<OfficeColor>();
    private Color _selectedColor = Colors.Transparent;
    private ShapeRange? _selectedShapeRange;
    private Selection? _selection;
    private IMvxCommand? _setSelectedColorCommand;
    private System.Windows.Window? _window;
    private IMvxCommand? _applyTextCommand = null!;

    /// <summary>
    /// Chooses which of the three recolouring methods IteratePickShapeAndApplyColor runs.
    /// </summary>
    public enum ApplyRange
    {
        Fill,
        Line,
        Text
    }
}
