/*
 * Drives a non-modal dialog that applies one chosen opaque colour to the fill, outline or text of
 * the shapes selected in PowerPoint. InitializeViewModel subscribes SetSelection to selection
 * changes, and SetSelection stores both the raw selection and its shape range. Setting the shape
 * range re-evaluates whether the three apply commands can run. Each apply command converts
 * SelectedColor to an integer, adds it to the presentation's extra colours, colours the target,
 * then reloads the recent colour list. Errors are logged instead of thrown, and FinalizeViewModel
 * removes the selection handler.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;
using ColorSpaces.Converters;
using MvvmCross.Commands;
using MvvmCross.Logging;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.OfficeColor;
using garriTra.Models.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Core.Data;
using System.Collections.Generic;
using System.Windows.Media;

namespace garriTra.Plugins.Eyedropper.ViewModels
{
    public class EyedropperViewModel : MetroFuncDialogModel
    {
        private readonly IMvxLog _logger;


        public EyedropperViewModel(IMvxLog log)
        {
            _logger = log;
            Header = Properties.Resources.RibbonButtonEyedropper_Label;
            // White is the starting colour until the user picks one.
            _selectedColor = Colors.White;
            _recentColors = new ObservableList<OfficeColor>();
        }

        private Color _selectedColor;
        public Color SelectedColor
        {
            get => _selectedColor;
            set
            {
                //暂不支持透明色设置
                value.A = 255;
                SetProperty(ref _selectedColor, value);
            }
        }


        private ShapeRange _selectedShapeRange;
        public ShapeRange SelectedShapeRange
        {
            get => _selectedShapeRange;
            set
            {
                // SetProperty returns false when the range is unchanged, so the commands are only
                // re-queried on a real change.
                if (!SetProperty(ref _selectedShapeRange, value)) return;
                ApplyFillCommand.RaiseCanExecuteChanged();
                ApplyLineCommand.RaiseCanExecuteChanged();
                ApplyTextCommand.RaiseCanExecuteChanged();
            }
        }


        /// <summary>
        /// Computed from the list, so it raises no change itself; RefreshRecentColors raises it
        /// explicitly.
        /// </summary>
        public bool IsRecentColorsVisible => _recentColors.Any();

        private ObservableList<OfficeColor> _recentColors;
        public ObservableList<OfficeColor> OfficeRecentColors
        {
            get => _recentColors;
            set => SetProperty(ref _recentColors, value);
        }


        private IMvxCommand _applyFillCommand;
        /// <summary>
        /// Created on first access and then cached; all three apply commands share
        /// CanInternalApply.
        /// </summary>
        public IMvxCommand ApplyFillCommand =>
            _applyFillCommand ??
            (_applyFillCommand = new MvxCommand(InternalApplyFill, CanInternalApply));

        private IMvxCommand _applyLineCommand;
        public IMvxCommand ApplyLineCommand =>
            _applyLineCommand ??
            (_applyLineCommand = new MvxCommand(InternalApplyLine, CanInternalApply));

        private IMvxCommand _applyTextCommand;
        public IMvxCommand ApplyTextCommand =>
            _applyTextCommand ??
            (_applyTextCommand = new MvxCommand(InternalApplyText, CanInternalApply));

        private IMvxCommand _selectColorCommand;
        /// <summary>
        /// Receives the clicked recent colour item as its parameter.
        /// </summary>
        public IMvxCommand SetSelectedColorCommand =>
            _selectColorCommand ??
            (_selectColorCommand = new MvxCommand<OfficeRecentColor>(InternalSetSelectedColor));


        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Follows the PowerPoint selection while open, starting from the current one, and
            // lists the recent colours.
            Application.WindowSelectionChange += SetSelection;
            SetSelection(ActiveWindow?.Selection);
            MarkAddinInfo();
        }

        public override async Task FinalizeViewModel()
        {
            // Removing the handler stops selection changes from reaching a closed dialog.
            Application.WindowSelectionChange -= SetSelection;
            await base.FinalizeViewModel();
        }

        private void MarkAddinInfo(object sender = null, EventArgs args = null)
        {
            try
            {
                // A failure to read recent colours is only logged, so the dialog still opens.
                RefreshRecentColors();
            }
            catch (Exception e)
            {
                _logger.Error(e, "fail to get recent color");
            }
        }

        private void RefreshRecentColors()
        {
            var recentColors =
                OfficeColorHelper.GetRecentColors(Application.ActivePresentation);
            // The same list instance is cleared and refilled, so the change notifications below
            // are raised by hand.
            _recentColors.Clear();
            _recentColors.AddRange(recentColors);
            RaisePropertyChanged(() => OfficeRecentColors);
            RaisePropertyChanged(() => IsRecentColorsVisible);
        }

        private void InternalApplyText()
        {
            try
            {
                Apply(ApplyRange.Text);
                // Refreshing after Apply lets the newly registered colour show up in the recent
                // list.
                RefreshRecentColors();
            }
            catch (Exception e)
            {
                _logger.Error(e, "fail to apply text color");
            }
        }

        private void InternalApplyLine()
        {
            try
            {
                Apply(ApplyRange.Line);
                RefreshRecentColors();
            }
            catch (Exception e)
            {
                _logger.Error(e, "fail to apply line color");
            }
        }
        private void InternalApplyFill()
        {
            try
            {
                Apply(ApplyRange.Fill);
                RefreshRecentColors();
            }
            catch (Exception e)
            {
                _logger.Error(e, "fail to apply fill color");
            }
        }

        private bool CanInternalApply()
        {
            // Apply is allowed only for a non-null range with at least one shape.
            return _selectedShapeRange != null && _selectedShapeRange.Count > 0;
        }

        private void InternalSetSelectedColor(OfficeRecentColor o)
        {
            // Goes through the SelectedColor setter, so the recent colour's alpha is forced to
            // 255.
            SelectedColor = o.Brush.Color;
        }

        private void Apply(ApplyRange applyRange)
        {
            // Converts the colour to RGB and packs it into the integer form that PowerPoint's RGB
            // properties take.
            var intVal = LongConverter.ToLong(ColorSpaces.Converters.ColorConverter.ToRgb(_selectedColor));
            // Adds the colour to the presentation's extra colours; this is skipped when there is
            // no active presentation.
            ActivePresentation?.ExtraColors.Add(intVal);

            switch (applyRange)
            {
                case ApplyRange.Fill:
                    InternalApplyFillColor(intVal);
                    break;
                case ApplyRange.Line:
                    InternalApplyLineColor(intVal);
                    break;
                case ApplyRange.Text:
                    InternalApplyTextColor(intVal);
                    break;
            }
        }

        private void InternalApplyFillColor(int val)
        {
            foreach (var shape in _selectedShapeRange?.OfType<Shape>())
            {
                try
                {
                    // Solid() runs first so that ForeColor sets a plain colour. A shape that
                    // throws is skipped and the others are still coloured.
                    shape.Fill.Solid();
                    shape.Fill.ForeColor.RGB = val;
                }
                catch (Exception _) { }
            }
        }

        private void InternalApplyLineColor(int val)
        {
            foreach (var shape in _selectedShapeRange?.OfType<Shape>())
            {
                // Shows the outline first, so the colour also appears on shapes that had no line.
                shape.Line.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
                shape.Line.ForeColor.RGB = val;
            }
        }

        private void InternalApplyTextColor(int val)
        {
            // Works from the raw selection instead of the shape range. For a shape selection it
            // first tries the selection's own text range, ignoring any failure, then colours the
            // whole text of each shape that has a text frame. For a text selection it colours only
            // the selected characters. Other selection types are left unchanged.
            switch (_selection.Type)
            {
                case PpSelectionType.ppSelectionShapes:
                    try { ApplyTextColor(_selection.TextRange, val); } catch (Exception) { }
                    foreach (var shape in _selection.ShapeRange.OfType<Shape>())
                        if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                            ApplyTextColor(shape.TextFrame.TextRange, val);

                    break;
                case PpSelectionType.ppSelectionText:
                    ApplyTextColor(_selection.TextRange, val);
                    break;
            }
        }

        private Selection _selection;
        /// <summary>
        /// Called both from the selection event and once at start with a selection that may be
        /// null.
        /// </summary>
        private void SetSelection(Selection selection)
        {
            _selection = selection;
            // Assigning through the property, not the field, triggers the commands' CanExecute
            // refresh.
            SelectedShapeRange = ShapeRangeHelper.GetSelectedShapeRange(selection, true);
        }

        private static void ApplyTextColor(TextRange range, int val)
        {
            range.Font.Color.RGB = val;
        }

        public enum ApplyRange
        {
            Fill,
            Line,
            Text
        }
    }
}
