/*
 * Drives an editor for the adjustment handles of the shapes selected in PowerPoint. Each selection
 * change replaces the cached ShapeRange, whose setter calls DrawEditor. That method decides
 * whether the selected shapes share a set of adjustments, then takes presets either from the
 * per-shape-type table or, for mixed connectors, from generated ones. It builds one
 * AdjustmentValue per preset, seeded from the last shape in the range. Edits flow back through
 * each value's ValueChanged event into SetAdjustmentValue, which writes the number to every
 * selected shape, and FinalizeViewModel removes the selection subscription that
 * InitializeViewModel adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using garriTra.Plugins.AdjustmentsEditor.Models;
using garriTra.Helpers.SelectionHelper;
using garriTra.Themes.Extensions.Models;
using MvvmCross.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.ViewModels;

namespace garriTra.Plugins.AdjustmentsEditor.ViewModels
{
    public class AdjustmentsEditorsViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// Presets keyed by shape type, read once from the shared AdjustmentPresetValues instance;
        /// DrawEditor only looks values up in it.
        /// </summary>
        private readonly Dictionary<MsoAutoShapeType, List<AdjustmentPresetValue>> _autoShapeTypeAdjusPresetValues;
        private ObservableCollection<AdjustmentValue> _adjustmentValues;
        private bool _isEditorVisible;
        private ShapeRange _shapeRange;
        private MsoAutoShapeType _msoAutoShapeType;
        private object _previewContent;
        private IMvxCommand _resetAdjustmentValuesCommand;
        private IMvxCommand<AdjustmentValue> _resetAdjustmentValueCommand;
        private Window _window;


        public AdjustmentsEditorsViewModel()
        {

            _adjustmentValues = new ObservableCollection<AdjustmentValue>();

            _msoAutoShapeType = MsoAutoShapeType.msoShapeMixed;
            _autoShapeTypeAdjusPresetValues = AdjustmentPresetValues.Instance.Value;
        }

        public ObservableCollection<AdjustmentValue> AdjustmentValues
        {
            get => _adjustmentValues;
            set => SetProperty(ref _adjustmentValues, value);
        }

        private ShapeRange ShapeRange
        {
            get => _shapeRange;
            set
            {
                // Only a different range redraws; the reset command then re-queries CanResetValues
                // because DrawEditor has replaced AdjustmentValues.
                if (SetProperty(ref _shapeRange, value))
                {
                    DrawEditor();

                    ResetAdjustmentValuesCommand.RaiseCanExecuteChanged();
                }
            }
        }


        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value);
        }

        public MsoAutoShapeType MsoAutoShapeType
        {
            get => _msoAutoShapeType;
            set
            {
                // Unchanged values and the case with no window do nothing. The preview lookup runs
                // on the UI thread with the enum name as resource key, so msoShapeRectangle looks
                // up a resource named "msoShapeRectangle", while msoShapeMixed clears the preview.
                if (!SetProperty(ref _msoAutoShapeType, value)) return;
                if (_window == null) return;

                AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
                {
                    var isMixed = value == MsoAutoShapeType.msoShapeMixed;
                    PreviewContent = isMixed ? null : _window.TryFindResource(value.ToString());
                }, true);
            }
        }

        public object PreviewContent
        {
            get => _previewContent;
            set => SetProperty(ref _previewContent, value);
        }

        public IMvxCommand ResetAdjustmentValuesCommand => _resetAdjustmentValuesCommand ?? (_resetAdjustmentValuesCommand =
            new MvxCommand(ResetValues, CanResetValues));

        public IMvxCommand<AdjustmentValue> ResetAdjustmentValueCommand => _resetAdjustmentValueCommand ?? (_resetAdjustmentValueCommand = 
            new MvxCommand<AdjustmentValue>(ResetValue));

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // The editor follows PowerPoint's selection while it is open, starting from the
            // current one.
            if (Application != null)
                Application.WindowSelectionChange += OnSelectionChanged;
            if (ActiveWindow != null)
                OnSelectionChanged(ActiveWindow.Selection);
        }

        public override async Task FinalizeViewModel()
        {
            // Detaches the handler added in InitializeViewModel so the closed editor stops
            // reacting to selection changes.
            if (Application != null)
                Application.WindowSelectionChange -= OnSelectionChanged;
            await base.FinalizeViewModel();
        }

        private void ViewsTaskBarFavoritesChanged(object a, EventArgs b)
        {
            DrawEditor();
        }

        private void OnSelectionChanged(Selection a)
        {
            // Assigning the property rather than the field is what triggers the redraw.
            ShapeRange = a.GetSelectedShapeRange(true);
        }


        /// <summary>
        /// Goes through the command for each entry, so every value is set back to its preset
        /// default.
        /// </summary>
        private void ResetValues()
        {
            if (AdjustmentValues != null)
            {
                foreach (var adjustmentValue in AdjustmentValues)
                {
                    ResetAdjustmentValueCommand.Execute(adjustmentValue);
                }
            }
        }

        private void ResetValue(AdjustmentValue value)
        {
            value.Value = value.Preset.DefaultValue;
        }

        private void DrawEditor()
        {
            // Stays msoShapeMixed, and the presets stay null, unless the checks below find shapes
            // with a common set of adjustments.
            var adjustmentValue = MsoAutoShapeType.msoShapeMixed;

            List<AdjustmentPresetValue> adjustmentPresetValues = null;

            var shapes = _shapeRange?.OfType<Shape>().ToList();
            var shapeTypeValues = new List<int>();
            var shapeTypesAreAllConnector = false;

            try
            {
                if (shapes != null)
                {
                    // One adjustment count per shape; any exception while reading them is
                    // swallowed and leaves the flag false, which ends with the editor hidden.
                    shapeTypeValues = shapes.Select(x => x.Adjustments.Count).ToList();

                    // True only if every shape has adjustments and all counts match: counts {2,2}
                    // pass, while {2,3} or {0,0} fail. An empty selection also fails because
                    // Distinct yields no element.
                    shapeTypesAreAllConnector = shapeTypeValues.All(i => i > 0) 
                                                && shapeTypeValues.Distinct().Count() == 1;
                }
            }
            catch (Exception)
            {
            }

            if (shapeTypesAreAllConnector)
            {
                var connectorTypeValue = _shapeRange.AutoShapeType;

                // Mixed means the shapes differ in type; presets are then generated only when some
                // shape is a connector and all shapes report one connector type.
                if (connectorTypeValue == MsoAutoShapeType.msoShapeMixed)
                {
                    if (shapes != null)
                    {
                        if (shapes.Any(shape => shape.Connector == MsoTriState.msoTrue))
                        {
                            if (shapes.Select(shape => shape.ConnectorFormat.Type).Distinct().Count() == 1)
                            {
                                // Indices start at 1, matching the adjustment collection, so a
                                // range with three adjustments yields presets for 1, 2 and 3.
                                adjustmentPresetValues = Enumerable.Range(1, _shapeRange.Adjustments.Count)
                                    .Select(AdjPresetValue).ToList();
                            }
                        }
                    }
                }
                else
                {
                    adjustmentValue = connectorTypeValue;
                    // A type with no table entry leaves the presets null, so the editor is hidden.
                    _autoShapeTypeAdjusPresetValues.TryGetValue(connectorTypeValue, out adjustmentPresetValues);
                }
            }

            // Setting the type refreshes the preview. The old values are then unsubscribed and
            // cleared before new ones are built, so stale entries cannot write to the new
            // selection.
            MsoAutoShapeType = adjustmentValue;
            ResetAdjustmentValuesAsync();

            if (adjustmentPresetValues != null)
            {
                var app = Application;
                // Opens an undo entry before the editor starts changing shapes.
                app?.StartNewUndoEntry();

                var values = new List<AdjustmentValue>();
                // Initial values are read from the last shape in the range, since the range is
                // indexed from 1.
                var shapeAdjustments = _shapeRange[_shapeRange.Count].Adjustments;
                foreach (var presetValue in adjustmentPresetValues)
                {
                    var val = new AdjustmentValue(presetValue.Index, presetValue, shapeAdjustments[presetValue.Index]);
                    val.ValueChanged += AdjustmentValueOnValueChanged;
                    values.Add(val);
                }

                AdjustmentValues = new ObservableCollection<AdjustmentValue>(values);
                IsEditorVisible = true;
            }
            else
            {
                // Null rather than empty; CanResetValues then returns false as well.
                AdjustmentValues = null;
                IsEditorVisible = false;
            }
        }

        private bool CanResetValues()
        {
            // A null collection makes the lifted comparison false, so both null and empty disable
            // reset.
            return AdjustmentValues?.Count > 0;
        }

        private void ResetAdjustmentValuesAsync()
        {
            if (AdjustmentValues == null) return;

            foreach (var value in AdjustmentValues)
            {
                value.ValueChanged -= AdjustmentValueOnValueChanged;
            }
            AdjustmentValues.Clear();
        }

        public void AdjustmentValueOnValueChanged(object sender, garriTra.Models.Event.EventArgs<AdjustmentValue> e)
        {
            if (_shapeRange == null) return;
            var presetValue = e.Value;

            int index = presetValue.Index;
            // Shape adjustments take float, so the value is narrowed here.
            float value = (float)presetValue.Value;

            SetAdjustmentValue(index, value);
        }

        private void SetAdjustmentValue(int index, float value)
        {
            var instances = _shapeRange?.OfType<Shape>();

            if (instances != null)
            {
                foreach (var sp in instances)
                {
                    // Indices are 1-based, so a shape qualifies when its count is at least the
                    // index; shapes with fewer adjustments are skipped.
                    if (sp.Adjustments.Count >= index)
                    {
                        var oldVal = sp.Adjustments[index];
                        try
                        {
                            sp.Adjustments[index] = value;
                        }
                        catch (Exception)
                        {
                            // A rejected write is answered by writing the value read before it
                            // back.
                            sp.Adjustments[index] = oldVal;
                        }
                    }
                }
            }
        }

        private AdjustmentPresetValue AdjPresetValue(int i)
        {
            // Every generated preset shares these fixed settings and differs only by index; the
            // type passed is whatever the property holds at call time.
            return new AdjustmentPresetValue(MsoAutoShapeType, i, AdjustmentValueType.Ray,
                0.5, -10, 10, 0.001);
        }
    }

}
