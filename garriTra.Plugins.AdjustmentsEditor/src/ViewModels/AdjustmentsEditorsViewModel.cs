/*
 * Backs a non-modal dialog that edits the adjustment handles of the PowerPoint shapes currently
 * selected. Each selection change assigns ShapeRange, and its setter rebuilds the editor.
 * AdjustmentEditorVisibility picks a preset list for the selection's shape type, or builds generic
 * presets for connectors, and wraps each preset in an AdjustmentValue read from the last selected
 * shape. When the user moves a value, its ValueChanged event writes the number to that handle
 * index on every selected shape. InitializeViewModel subscribes to the application's selection
 * event and FinalizeViewModel removes that subscription, so the two calls must pair up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.Ui;
using garriTra.Models.Event;
using garriTra.Plugins.AdjustmentsEditor.Adapters.Ppt;
using garriTra.Plugins.AdjustmentsEditor.Models;
using MvvmCross.Commands;
using Microsoft.Office.Core;
using MvvmCross.Navigation;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross.WeakSubscription;
using PowerpointColor = Microsoft.Office.Interop.PowerPoint;
using garriTra.Theme.Extensions.Models;
using garriTra.Plugins.AdjustmentsEditor.Properties;
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.AdjustmentsEditor.ViewModels
{
    public class AdjustmentsEditorsViewModel : MetroFuncDialogModel
    {
        /// <summary>
        /// 调整器的URI路径
        /// </summary>
        public const string AdjustmentEditorUriPath = "pack://application:,,,/garriTra.Plugins.AdjustmentsEditor;component/Resources/AdjustmentEditor/";

        /// <summary>
        /// Maps each auto shape type to its handle presets; it is taken from the shared
        /// AdjustmentPresetValues instance in the constructor and only looked up afterward.
        /// </summary>
        private readonly Dictionary<MsoAutoShapeType, List<AdjustmentPresetValue>> _adjustmentPresets;

        #region ObservableProperty

        /// <summary>
        /// Bound list of editable handles. AdjustmentEditorVisibility sets it to null when the
        /// selection gets no editor, so readers must check for null.
        /// </summary>
        private ObservableCollection<AdjustmentValue> _adjustmentValues = new ObservableCollection<AdjustmentValue>();
        public ObservableCollection<AdjustmentValue> AdjustmentValues
        {
            get => _adjustmentValues;
            set => SetProperty(ref _adjustmentValues, value);
        }

        private PowerpointColor.ShapeRange _shapeRange;
        /// <summary>
        /// Assigning a new range rebuilds the editor and refreshes whether reset-all may run. When
        /// SetProperty reports no change, nothing is rebuilt.
        /// </summary>
        private PowerpointColor.ShapeRange ShapeRange
        {
            get => _shapeRange;
            set
            {
                if (!SetProperty(ref _shapeRange, value)) return;

                AdjustmentEditorVisibility();

                ResetAdjustmentValuesCommand.RaiseCanExecuteChanged();
            }
        }

        private bool _isEditorVisible = false;
        public bool IsEditorVisible
        {
            get => _isEditorVisible;
            set => SetProperty(ref _isEditorVisible, value);
        }

        /// <summary>
        /// msoShapeMixed means no single editable type, and it clears the preview image.
        /// </summary>
        private MsoAutoShapeType _msoAutoShapeType = MsoAutoShapeType.msoShapeMixed;

        public MsoAutoShapeType MsoAutoShapeType
        {
            get => _msoAutoShapeType;

            set
            {
                if (!SetProperty(ref _msoAutoShapeType, value)) return;

                var noSelection = value == MsoAutoShapeType.msoShapeMixed;

                // Interpolating the enum yields its name, e.g. msoShapeRoundedRectangle loads
                // msoShapeRoundedRectangle.png from the AdjustmentEditor resource folder.
                InfoImage = noSelection ? null : new BitmapImage(new Uri($"{AdjustmentEditorUriPath}{value}.png"));
            }
        }

        private BitmapImage _infoImage;

        public BitmapImage InfoImage
        {
            get => _infoImage;
            set => SetProperty(ref _infoImage, value);
        }
        #endregion

        #region MvvmCross

        private IMvxCommand _resetAdjustmentValuesCommand;
        /// <summary>
        /// Created lazily. CanExecute is true only while AdjustmentValues holds items, and the
        /// ShapeRange setter raises the change notice after each rebuild.
        /// </summary>
        public IMvxCommand ResetAdjustmentValuesCommand => _resetAdjustmentValuesCommand ?? (_resetAdjustmentValuesCommand = new MvxCommand(ResetAdjustmentValuesAction, CanResetAdjustmentValuesAction));

        private IMvxCommand<AdjustmentValue> _resetAdjustmentValueCommand;

        public IMvxCommand<AdjustmentValue> ResetAdjustmentValueCommand => _resetAdjustmentValueCommand ?? (_resetAdjustmentValueCommand = new MvxCommand<AdjustmentValue>(ResetAdjustmentValueAction));
        #endregion

        private System.Windows.Window _window;

        public AdjustmentsEditorsViewModel()
        {
            base.Header = Resources.RibbonButtonAdjustmentsEditor_Label;
            // This equals the field's initial value, so SetProperty reports no change and
            // InfoImage stays null.
            MsoAutoShapeType = MsoAutoShapeType.msoShapeMixed;
            _adjustmentPresets = AdjustmentPresetValues.Instance.Value;
        }


        #region Initialize ViewModel And App Events
        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();

            // Without an Application nothing is subscribed, ShapeRange is never set and the editor
            // stays hidden.
            if (Application == null) return;

            await Application.StoreApp();

            Application.OnApplicationSelectionChanged += OnApplicationOnOnApplicationSelectionChanged;

            // Initial read; later selection changes reread ShapeRange in the selection handler.
            ShapeRange = Application.Selection.GetSelectedShapeRange(true);
        }

        public override async Task FinalizeViewModel()
        {
            // The selection handler goes when the editor closes, and InitializeViewModel adds it
            // again when the editor is shown again.
            if (Application != null) Application.OnApplicationSelectionChanged -= OnApplicationOnOnApplicationSelectionChanged;

            await base.FinalizeViewModel();
        }

        /// <summary>
        /// Every selection change rereads the selected shapes, which rebuilds the editor through
        /// the ShapeRange setter.
        /// </summary>
        private void OnApplicationOnOnApplicationSelectionChanged(object sender, EventArgs e)
        {
            ShapeRange = Application.Selection.GetSelectedShapeRange(true);
        }

        /// <summary>
        /// Does the same reread as the handler above, but takes the PowerPoint selection object
        /// directly.
        /// </summary>
        private void OnPptAppOnOnApplicationSelectionChanged(Microsoft.Office.Interop.PowerPoint.Selection obj)
        {
            ShapeRange = obj.GetSelectedShapeRange(true);
        }

        #endregion


        #region Actions

        /// <summary>
        /// Each item goes through ResetAdjustmentValueCommand, so a reset-all follows the same path
        /// as resetting one handle.
        /// </summary>
        private void ResetAdjustmentValuesAction()
        {
            var adjustmentValues = AdjustmentValues;

            if (adjustmentValues != null)
            {
                foreach (var adjustmentValue in adjustmentValues)
                {
                    ResetAdjustmentValueCommand.Execute(adjustmentValue);
                }
            }
        }

        /// <summary>
        /// This only sets the item's Value back to its preset default. The shapes change only
        /// through the item's ValueChanged subscription.
        /// </summary>
        private void ResetAdjustmentValueAction(AdjustmentValue adjustmentValue)
        {
            adjustmentValue.Value = adjustmentValue.Preset.DefaultValue;
        }

        private bool CanResetAdjustmentValuesAction()
        {
            return AdjustmentValues?.Count > 0;
        }

        /// <summary>
        /// Detaches this view model from every current item before clearing, so that items from an
        /// earlier selection no longer push values to shapes.
        /// </summary>
        private void UnsubscribeAdjustmentValues()
        {
            if (AdjustmentValues == null) return;

            foreach (var adjustmentValue in AdjustmentValues)
            {
                adjustmentValue.ValueChanged -= AdjustmentValueOnValueChanged;
            }

            AdjustmentValues.Clear();
        }

        /// <summary>
        /// Ignores changes when nothing is selected. Otherwise the double is narrowed to float,
        /// because the PowerPoint Adjustments indexer takes a single.
        /// </summary>
        public void AdjustmentValueOnValueChanged(object sender, EventArgs<AdjustmentValue> e)
        {
            if (ShapeRange == null) return;

            var value = e.Value;
            var index = value.Index;
            var singleValue = (float)value.Value;

            AdjustmentValuesChanged(index, singleValue);
        }

        /// <summary>
        /// Writes one handle index across all selected shapes. Adjustments is 1-based, so a shape
        /// qualifies when its Count is at least index, e.g. Count 2 accepts indices 1 and 2; shapes
        /// with fewer handles are skipped.
        /// </summary>
        private void AdjustmentValuesChanged(int index, float singleValue)
        {
            foreach (var shape in ShapeRange.OfType<Shape>())
            {
                if (shape.Adjustments.Count >= index)
                {
                    var orginValue = shape.Adjustments[index];

                    // If PowerPoint rejects the value, the previously read value is written back,
                    // so that shape keeps its handle where it was.
                    try
                    {
                        shape.Adjustments[index] = singleValue;
                    }
                    catch (Exception)
                    {
                        shape.Adjustments[index] = orginValue;
                    }
                }
            }
        }

        /// <summary>
        /// Decides from the selection whether the editor shows, which preview image appears and
        /// which presets become items.
        /// </summary>
        private void AdjustmentEditorVisibility()
        {
            var autoShapeType = MsoAutoShapeType.msoShapeMixed;
            List<AdjustmentPresetValue> adjustmentPresetValues = null;

            var shapeRange = ShapeRange?.OfType<Shape>().ToList();

            var isShapeRangeAdjustmentsAllEqual = false;

            // True only when every selected shape has at least one handle and all share the same
            // count, e.g. counts 2,2 pass while 2,3 or 0,0 fail. A null range or an exception
            // while reading shapes leaves it false, which hides the editor.
            try
            {
                isShapeRangeAdjustmentsAllEqual = shapeRange != null && shapeRange.Select(shape => shape.Adjustments.Count).All(i => i > 0) &&
                      shapeRange.Select(shape => shape.Adjustments.Count).Distinct().Count() == 1;
            }
            catch (Exception)
            {
                // ignored
            }

            if (isShapeRangeAdjustmentsAllEqual)
            {
                var msoAutoShapeType = ShapeRange.AutoShapeType;

                // With no single type reported, only a selection that includes connectors gets an
                // editor, and only if all shapes share one connector type.
                if (msoAutoShapeType == MsoAutoShapeType.msoShapeMixed)
                {
                    if (shapeRange.Any(shape => shape.Connector == MsoTriState.msoTrue))
                    {
                        if (shapeRange.Select(shape => shape.ConnectorFormat.Type).Distinct().Count() == 1)
                        {
                            // Connectors have no table entry, so handles 1 through the range's
                            // adjustment count each get a generic preset.
                            adjustmentPresetValues = new List<AdjustmentPresetValue>(Enumerable.Range(1, ShapeRange.Adjustments.Count).Select(AdjustmentPresetValue));
                        }
                    }
                }
                else
                {
                    autoShapeType = msoAutoShapeType;
                    // A type missing from the table leaves the list null, which hides the editor
                    // while the preview image for the type still shows.
                    _adjustmentPresets.TryGetValue(msoAutoShapeType, out adjustmentPresetValues);
                }
            }

            MsoAutoShapeType = autoShapeType;

            // Old items are detached before new ones are built, so old subscriptions cannot write
            // to the new selection.
            UnsubscribeAdjustmentValues();

            if (adjustmentPresetValues != null)
            {
                UndoHelper.NewUndoEntry(Application);

                var adjustmentValues = new List<AdjustmentValue>();

                // Starting values come from the last shape in the range; PowerPoint collections
                // are 1-based, so index Count is the last shape.
                var value = ShapeRange[ShapeRange.Count].Adjustments;

                foreach (var adjustmentPresetValue in adjustmentPresetValues)
                {
                    // The item's index equals the preset's handle index. It is the read position
                    // here and the write position in AdjustmentValuesChanged.
                    var adjustmentValue = new AdjustmentValue(adjustmentPresetValue.Index, adjustmentPresetValue, value[adjustmentPresetValue.Index]);

                    adjustmentValue.ValueChanged += AdjustmentValueOnValueChanged;

                    adjustmentValues.Add(adjustmentValue);
                }

                AdjustmentValues = new ObservableCollection<AdjustmentValue>(adjustmentValues);

                IsEditorVisible = true;
            }
            else
            {
                AdjustmentValues = null;

                IsEditorVisible = false;
            }
        }

        /// <summary>
        /// Generic Ray preset for connector handles: default 0.5, range -10 to 10, step 0.001.
        /// </summary>
        private AdjustmentPresetValue AdjustmentPresetValue(int index)
        {
            return new AdjustmentPresetValue(MsoAutoShapeType, index, AdjustmentValueType.Ray, 0.5, -10, 10, 0.001);
        }
        #endregion
    }


}
