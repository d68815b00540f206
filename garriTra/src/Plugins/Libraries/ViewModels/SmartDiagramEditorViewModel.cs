/*
 * Keeps an editor flyout in step with the PowerPoint selection. It wraps each selected shape that
 * qualifies as a smart diagram in a bound SmartDiagramModel and exposes the settings those
 * diagrams share as bindable properties. On every selection change it saves the current models,
 * reads the new shape range and flattens the models' properties into one list. Each shared setting
 * is then recomputed from that list, and the observable collection is rebuilt on the main thread.
 * Setters push edits back into the flattened properties. InitializeViewModel must run first to
 * hook the events, and FinalizeViewModel unhooks them and saves pending edits.
 */
namespace garriTra.Plugins.Libraries.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Threading.Tasks;
    using Helpers;
    using garriTra.Helpers.ComHelper;
    using garriTra.Helpers.SelectionHelper;
    using garriTra.Models.Plugin;
    using garriTra.Themes.Extensions.Models;
    using Models;
    using MoreLinq;
    using MvvmCross.Commands;
    using MvvmCross.ViewModels;
    using Vanara.Extensions.Reflection;
    using Vanara.PInvoke;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using Shape = Microsoft.Office.Interop.PowerPoint.Shape;
    using ShapeRange = Microsoft.Office.Interop.PowerPoint.ShapeRange;

    public class SmartDiagramEditorViewModel : MetroFuncFlyoutModel
    {
        private IMvxCommand addItemCommand;
        /// <summary>
        /// Flattened properties of all loaded models; the setters and UpdateValue read and write
        /// this list, and it is replaced only when the selection contains a smart diagram.
        /// </summary>
        private List<Property> properties;
        private int decimalDigits;
        private bool isSelected;
        private bool isAdvancedMode;
        private bool isEditorVisible;
        private bool isHelpVisible;
        private bool isPercentHidden;
        /// <summary>
        /// True when every loaded model has the same shape name and the first model's properties
        /// all belong to one group; it gates both item commands.
        /// </summary>
        private bool isSingleKind;
        private bool isTextHidden;
        private double maximumValue;
        private double minimumValue;
        private IMvxCommand openSmartDiagramLibraryCommand;
        private IMvxCommand removeItemCommand;
        private ShapeRange selection;
        private object slide;
        private readonly ObservableCollection<SmartDiagramModel> smartDiagrams;

        public SmartDiagramEditorViewModel()
        {
            Title = @"Smart Diagram Editor";

            smartDiagrams = new ObservableCollection<SmartDiagramModel>();

            properties = new List<Property>();
        }

        public ObservableCollection<SmartDiagramModel> SmartDiagrams => smartDiagrams;

        public bool IsHelpVisible
        {
            get => isHelpVisible;
            set => SetProperty(ref isHelpVisible, value);
        }

        public bool IsEditorVisible
        {
            get => isEditorVisible;
            set => SetProperty(ref isEditorVisible, value);
        }

        public object Slide
        {
            get => slide;
            set => SetProperty(ref slide, value);
        }

        public bool IsAdvancedMode
        {
            get => isAdvancedMode;
            set => SetProperty(ref isAdvancedMode, value);
        }

        public bool IsPercentHidden
        {
            get => isPercentHidden;
            set
            {
                // SetProperty returns false for an unchanged value, so the formats are only
                // rewritten on a real change.
                if (!SetProperty(ref isPercentHidden, value))
                {
                    return;
                }

                TriggerDataUpdated();
            }
        }

        public double MinimumValue
        {
            get => minimumValue;
            set
            {
                if (!SetProperty(ref minimumValue, value))
                {
                    return;
                }

                // The single bound is copied onto every ValueProperty of every loaded diagram, not
                // just the first one.
                ForEachProperty<ValueProperty>(property => property.MinimumValue = value);
            }
        }

        public double MaximumValue
        {
            get => maximumValue;
            set
            {
                if (!SetProperty(ref maximumValue, value))
                {
                    return;
                }

                ForEachProperty<ValueProperty>(property => property.MaximumValue = value);
            }
        }

        public int DecimalDigits
        {
            get => decimalDigits;
            set
            {
                if (!SetProperty(ref decimalDigits, value))
                {
                    return;
                }

                TriggerDataUpdated();
            }
        }

        public bool IsTextHidden
        {
            get => isTextHidden;
            set
            {
                var isHidden = value;

                if (!SetProperty(ref isTextHidden, isHidden))
                {
                    return;
                }

                // The value is inverted because a BooleanProperty value of true means the text is
                // shown, so hiding text writes false to each one.
                ForEachProperty<BooleanProperty>(property => { property.Value = !isHidden; });
            }
        }

        /// <summary>
        /// Created lazily once; its CanExecute is re-queried whenever the collection changes.
        /// </summary>
        public IMvxCommand AddItemCommand =>
            addItemCommand ??= new MvxCommand(AddItem, CanAddItem);

        public IMvxCommand RemoveItemCommand =>
            removeItemCommand ??= new MvxCommand(RemoveItem, CanRemoveItem);

        public IMvxCommand OpenSmartDiagramLibraryCommand =>
            openSmartDiagramLibraryCommand ??= new MvxAsyncCommand(OpenSmartDiagramLibrary);

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // 跟随选择加载智能图示
            smartDiagrams.CollectionChanged += OnSmartDiagramsChanged;
            // Without an Application, no selection event is hooked and only the initial load below
            // happens.
            if (Application != null)
            {
                Application.WindowSelectionChange += OnSelectionChanged;
            }
            // Loads from the current selection at once so the editor matches what is already
            // selected when it opens.
            OnSelectionChanged(ActiveWindow?.Selection);
        }

        public override async Task FinalizeViewModel()
        {
            if (Application != null)
            {
                Application.WindowSelectionChange -= OnSelectionChanged;
            }
            // Pending edits are saved before the models are dropped.
            ClearSmartDiagrams();
            smartDiagrams.CollectionChanged -= OnSmartDiagramsChanged;
            await base.FinalizeViewModel();
        }

        private void AddItem()
        {
            var lastShape = SmartDiagrams?.LastOrDefault();

            if (lastShape == null)
            {
                return;
            }

            // Saving first makes the duplicate carry the edits made in the editor.
            lastShape.Save();

            var shape = lastShape.Shape;
            
            // Starting an undo entry makes the duplication one undo step.
            Application.StartNewUndoEntry();
            var shapes = shape.Duplicate();
            SmartDiagramHelper.ApplyPosition(shapes, shape);
            // Copying the name keeps the new shape in the same kind, because isSingleKind compares
            // shape names.
            shapes.Name = shape.Name;
            // Selecting only the copy fires a selection change, which reloads the editor with it.
            shapes.Select(Microsoft.Office.Core.MsoTriState.msoFalse);
        }

        /// <summary>
        /// Adding needs at least one diagram to copy, while removing needs more than one so that
        /// one always remains.
        /// </summary>
        private bool CanAddItem() => isSingleKind && SmartDiagrams?.Count >= 1;

        private void RemoveItem()
        {
            var lastModel = SmartDiagrams?.LastOrDefault();

            Application.StartNewUndoEntry();

            if (lastModel == null)
            {
                return;
            }

            lastModel.Shape.Delete();
        }

        private bool CanRemoveItem() => isSingleKind && SmartDiagrams?.Count > 1;

        private async Task OpenSmartDiagramLibrary()
        {
            // Calls ShowSmartArtLibrary by reflection on the libraries plugin; if the add-in or
            // plugin is absent the result is null and nothing is awaited.
            var task = Addin?.GetPlugin("garriTra.Plugins.Libraries.Plugin")?
                                    .InvokeMethod<Task>(@"ShowSmartArtLibrary",
                                        new object[] { @"SmartDiagram" }, false);

            if (task != null) await task;
        }

        private void OnSmartDiagramsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddItemCommand.RaiseCanExecuteChanged();
            RemoveItemCommand.RaiseCanExecuteChanged();
            // The editor shows when at least one model is loaded and the help shows otherwise.
            IsEditorVisible = SmartDiagrams?.Count > 0;
            IsHelpVisible = !IsEditorVisible;
        }

        private void OnSelectionChanged(PowerPoint.Selection selection)
        {
            Slide = ActiveWindow?.View?.Slide;

            // Edits to the previous models are saved before those models are replaced.
            ApplyAll();

            this.selection = selection?.GetSelectedShapeRange(false);

            // The comparison with true turns a null range into false; one smart diagram anywhere
            // in the range is enough.
            isSelected = this.selection?.OfType<Shape>().Any(shape => shape.IsSmartDiagram(out _)) == true;

            LoadSmartDiagrams();
        }

        /// <summary>
        /// Sets the field to the value shared by every property of the given type, or to default
        /// when the values differ or none exist. For example, minimum values 0, 0 and 10 give two
        /// distinct values, so the field becomes 0. The event is raised on the field directly, so
        /// the setter does not push the value back.
        /// </summary>
        private void UpdateValue<TProperty, TValue>(
            Func<TProperty, TValue> selector, string propertyName, ref TValue value)
            where TProperty : Property
        {
            if (value == null)
                throw new ArgumentNullException("Value must not be empty");

            List<TValue> values = properties.OfType<TProperty>().Select(selector).Distinct()
                .ToList();
            value = values.Count == 1 ? values.First() : default;

            RaisePropertyChanged(propertyName);
        }

        private void ForEachProperty<TProperty>(Action<TProperty> handle)
        {
            if (handle == null)
                return;

            foreach (TProperty property in properties.OfType<TProperty>())
            {
                handle(property);
            }
        }

        private void TriggerDataUpdated()
        {
            ForEachProperty<StringProperty>(UpdateStringFormat);
            ForEachProperty<ValueProperty>(UpdateValueFormat);
        }

        private void LoadSmartDiagrams()
        {
            var smartDiagramModels = new List<SmartDiagramModel>();

            if (isSelected)
            {
                smartDiagramModels = selection.OfType<Shape>().Select(@shape =>
                                              {
                                                  var model = @shape.AsSmartDiagram();
                                                  model?.Bind(@shape);
                                                  return model;
                                              })
                                              .Where(@model => @model != null).ToList();

                // When the list is empty the distinct count is 0, so the short-circuit keeps First
                // from running on an empty list.
                isSingleKind = smartDiagramModels.DistinctBy(model => model.Shape.Name).Count() == 1 &&
                               smartDiagramModels.First().Properties.DistinctBy(property => property.Group).Count() ==
                               1;
                properties = smartDiagramModels.SelectMany(model => model.Properties).ToList();

                UpdateValue<ValueProperty, double>(property => property.MinimumValue, nameof(MinimumValue), ref minimumValue);
                UpdateValue<ValueProperty, double>(property => property.MaximumValue, nameof(MaximumValue), ref maximumValue);
                UpdateValue<ValueProperty, int>(property => property.DecimalDigits, nameof(DecimalDigits), ref decimalDigits);
                // A string format without "%" counts as percent hidden, and a null format also
                // counts as hidden.
                UpdateValue<StringProperty, bool>(property => property.Value?.Contains(@"%") != true, nameof(IsPercentHidden), ref isPercentHidden);
                UpdateValue<BooleanProperty, bool>(property =>
                {
                    return property.Value == false;
                }, nameof(IsTextHidden), ref isTextHidden);
            }

            // When nothing qualifies the list is empty, so the collection is simply cleared.
            AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                SmartDiagrams.Clear();

                foreach (var smartDiagramModel in smartDiagramModels)
                {
                    SmartDiagrams.Add(smartDiagramModel);
                }
            }, true);
        }

        private void ApplyAll()
        {
            foreach (var model in SmartDiagrams)
            {
                model.Save();
            }
        }

        private void ClearSmartDiagrams()
        {
            ApplyAll();
            SmartDiagrams.Clear();
        }

        private void UpdateStringFormat(StringProperty property)
        {
            // Builds a format of one zero, then decimalDigits more zeros, then an optional percent
            // sign; for example, 2 digits with percent shown gives "000%", and 0 digits with
            // percent hidden gives "0".
            property.Value = $@"0{new string('0', decimalDigits)}{(isPercentHidden ? "" : @"%")}";
        }

        private void UpdateValueFormat(ValueProperty property)
        {
            // Value properties get the same percent and digit settings as the string formats, so
            // both kinds stay consistent.
            property.IsPercentValue = !isPercentHidden;
            property.DecimalDigits = decimalDigits;
        }
    }
}
