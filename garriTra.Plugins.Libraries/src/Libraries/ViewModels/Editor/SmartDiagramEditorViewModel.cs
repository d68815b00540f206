/*
 * Flyout view model that edits the settings of the smart diagrams in the current PowerPoint
 * selection. When the selection changes, it saves the models it already holds, then builds and
 * binds one model per selected diagram shape. It merges all their properties into shared editor
 * values: minimum, maximum, decimal digits, percent display and text visibility. Each shared value
 * shows only when every matching property agrees on it. Setting one of these values writes it back
 * into every matching property across all bound models. The model list decides whether the editor
 * or the help panel shows, and whether the add and remove commands are enabled.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using Microsoft.Office.Interop.PowerPoint;
using MoreLinq;
using garriTra.Models.Extensions;
using garriTra.Models.Session.Content;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Models.Helpers;
using garriTra.Plugins.Libraries.Helpers;
using garriTra.Plugins.Libraries.Models.SmartDiagram;
using garriTra.Theme.Core.Data;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Conditions;
using garriTra.Plugins.SmartDiagram.Shared;
using garriTra.Plugins.Libraries.Properties;

namespace garriTra.Plugins.Libraries.ViewModels.Editor
{
    public class SmartDiagramEditorViewModel : MetroFuncFlyoutModel
    {
        #region field

        private IMvxCommand addItemCommand;

        /// <summary>
        /// Flattened properties of all bound models; it is assigned only when the selection
        /// contains a smart diagram, so otherwise it keeps the previous selection's properties.
        /// </summary>
        private List<IProperty> properties;

        private int decimalDigits;
        /// <summary>
        /// True only when all selected models share one shape name and the first model's properties
        /// form a single group; gates both item commands.
        /// </summary>
        private bool isAnimated;
        private bool isAdvancedMode;
        private bool isPercentHidden;
        /// <summary>
        /// True when at least one selected shape carries a smart-diagram config; false when nothing
        /// is selected.
        /// </summary>
        private bool isSmartDiagram;
        private bool isHelpVisible;
        private bool isEditorVisible;
        private bool isTextHidden;

        private double minimumValue;
        private double maximumValue;

        private IMvxCommand smartDiagramLibraryOpenCommand;
        private IMvxCommand removeItemCommand;

        private ShapeRange smartDiagramShapeRange;
        private object slide;

        #endregion field

        #region ctor.

        public SmartDiagramEditorViewModel()
        {
            Header = Resources.SmartDiagramLibrary_Editor;
            SmartDiagrams = new ObservableList<SmartDiagramModel>();
            // Keeps the command states and the editor/help visibility in step with the model list.
            SmartDiagrams.CollectionChanged += OnShapesChanged;
        }
        #endregion ctor.

        #region property

        public ObservableList<SmartDiagramModel> SmartDiagrams { get; }

        public bool IsHelpVisible
        {
            get { return isHelpVisible; }
            set { SetProperty(ref isHelpVisible, value); }
        }
        public bool IsEditorVisible
        {
            get { return isEditorVisible; }
            set { SetProperty(ref isEditorVisible, value); }
        }
        public object Slide
        {
            get { return slide; }
            set { SetProperty(ref slide, value); }
        }

        public bool IsAdvancedMode
        {
            get { return isAdvancedMode; }
            set { SetProperty(ref isAdvancedMode, value); }
        }

        public bool IsPercentHidden
        {
            get { return isPercentHidden; }
            set
            {
                // SetProperty returns false for an unchanged value, so the early return skips
                // rewriting every property; values loaded by ref in AssociateSmartDiagrams bypass
                // this setter and are not pushed back.
                if (!SetProperty(ref isPercentHidden, value))
                {
                    return;
                }

                RefreshPropertiesForDecimalPrecision();
            }
        }

        public double MinimumValue
        {
            get { return minimumValue; }
            set
            {
                if (!SetProperty(ref minimumValue, value))
                {
                    return;
                }

                // Applies the new minimum to every ValueProperty of every bound model, not just
                // one diagram.
                PropertiesForEach<ValueProperty>(property => property.MinimumValue = value);
            }
        }

        public double MaximumValue
        {
            get { return maximumValue; }
            set
            {
                if (!SetProperty(ref maximumValue, value))
                {
                    return;
                }

                PropertiesForEach<ValueProperty>(property => property.MaximumValue = value);
            }
        }

        public int DecimalDigits
        {
            get { return decimalDigits; }
            set
            {
                if (!SetProperty(ref decimalDigits, value))
                {
                    return;
                }

                RefreshPropertiesForDecimalPrecision();
            }
        }

        public bool IsTextHidden
        {
            get { return isTextHidden; }
            set
            {
                if (!SetProperty(ref isTextHidden, value))
                {
                    return;
                }

                // Visibility is stored inverted: a BooleanProperty value of true means the text is
                // shown.
                PropertiesForEach<BooleanProperty>(property => property.Value = !value);
            }
        }
        #endregion property

        #region command

        /// <summary>
        /// Add needs at least one model, while remove needs more than one; both also require
        /// isAnimated.
        /// </summary>
        public IMvxCommand AddItemCommand => addItemCommand ?? (addItemCommand = new MvxCommand(ApplySmartDiagrams, CanAddItem));

        public IMvxCommand RemoveItemCommand => removeItemCommand ?? (removeItemCommand = new MvxCommand(RemovedSelectedShape, CanRemoveItem));

        public IMvxCommand OpenSmartDiagramLibraryCommand => smartDiagramLibraryOpenCommand ?? (smartDiagramLibraryOpenCommand = new MvxCommand(OpenSmartDiagramLibrary));

        #endregion command

        #region override
        public override async Task InitializeViewModel()
        {
            await Task.WhenAll(
                base.InitializeViewModel()
            );
        }

        public override async Task FinalizeViewModel()
        {
            await Task.WhenAll(
                base.FinalizeViewModel()
            );
        }
        #endregion override

        #region method

        /// <summary>
        /// Saves the last model, then inserts a duplicate of its shape at the original's position
        /// and selects it, as one undo step.
        /// </summary>
        private void ApplySmartDiagrams()
        {
            var model = SmartDiagrams?.LastOrDefault();
            if (model == null)
            {
                return;
            }
            model.Save();

            var diagram = model.CreateShape();

            Application.NewUndoEntry();
            var shapeRange = diagram.Duplicate();
            shapeRange.ApplyPosition(diagram);
            shapeRange.TrySelect();
        }

        private bool CanAddItem()
        {
            return isAnimated && SmartDiagrams?.Count >= 1;
        }

        private void RemovedSelectedShape()
        {
            var model = SmartDiagrams?.LastOrDefault();
            // The undo entry is opened before the null check, so it is created even when there is
            // nothing to delete.
            Application.NewUndoEntry();

            if (model == null)
            {
                return;
            }

            // Deletes the shape produced by the last model in the list.
            model.CreateShape().Delete();
        }

        private bool CanRemoveItem()
        {
            return isAnimated && SmartDiagrams?.Count > 1;
        }
        private void OpenSmartDiagramLibrary()
        {
            // The lookup result is cast, so the window opens only if a Plugin with that id is
            // found.
            var plugin = Addin.GetPlugin("garriTra.Plugins.Libraries") as Plugin;
            plugin?.ShowWindow(ContentKind.Editor);
        }

        private void OnShapesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            AddItemCommand.RaiseCanExecuteChanged();
            RemoveItemCommand.RaiseCanExecuteChanged();
            // A null list compares as false, so the help panel shows whenever no model is present.
            IsEditorVisible = SmartDiagrams?.Count > 0;
            IsHelpVisible = !IsEditorVisible;
        }

        private void OnSelectionChanged(Selection selection)
        {
            // Current models are saved before the new selection is read, because
            // AssociateSmartDiagrams replaces the list.
            Slide = ActiveWindow?.GetViewSlide();

            TryApplyCurrentChanges();

            smartDiagramShapeRange = selection?.GetSelectedShapeRange();
            isSmartDiagram = smartDiagramShapeRange?.OfType<Shape>().Any(shape => SmartDiagramModel.TryGetConfig(shape, out _)) ?? false;
            AssociateSmartDiagrams();
        }

        /// <summary>
        /// Collects the distinct values across properties of the given type. It keeps a value only
        /// if all of them agree and otherwise uses default, which covers mixed or missing values.
        /// For minimums 0, 0 and 10 the distinct set is {0, 10}, so the field becomes 0. It writes
        /// the backing field by ref and raises the notification directly, which avoids running the
        /// setter.
        /// </summary>
        private void SetPropertyFromParentProperty<TParentType, TResult>(Func<TParentType, TResult> convertProperty, string propertyName, ref TResult value)
        where TParentType : IProperty
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var values = properties.OfType<TParentType>().Select(convertProperty).Distinct().ToList();
            value = values.Count == 1 ? values.First() : default;

            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// A null action does nothing.
        /// </summary>
        private void PropertiesForEach<TPropertyType>(Action<TPropertyType> work)
        {
            if (work == null)
            {
                return;
            }

            foreach (var property in properties.OfType<TPropertyType>())
            {
                work(property);
            }
        }

        private void RefreshPropertiesForDecimalPrecision()
        {
            // The format is "0." plus one zero per decimal digit, with "%" appended unless percent
            // is hidden; for example, 2 digits with percent shown gives "0.00%".
            PropertiesForEach<StringProperty>(property => property.Value = $"0.{new string('0', DecimalDigits)}{(IsPercentHidden ? "" : "%")}");
            PropertiesForEach<ValueProperty>(property => {
                property.IsPercentValue = !IsPercentHidden;
                property.DecimalDigits = DecimalDigits;
            });
        }

        /// <summary>
        /// associate sd models by selected shape range
        /// </summary>
        private void AssociateSmartDiagrams()
        {
            // Stays empty when no smart diagram is selected, which clears the editor.
            var models = new List<SmartDiagramModel>();
            if (isSmartDiagram)
            {
                models = smartDiagramShapeRange.OfType<Shape>()
                    .Select(shape =>
                    {
                        var model = SmartDiagramModel.FromShape(shape);
                        // Models that fail to load from a shape are dropped by the following
                        // filter.
                        model?.Bind(shape);

                        return model;
                    })
                    .Where(model => model != null).ToList();

                isAnimated = models.DistinctBy(model => model.CreateShape().Name).Count() == 1 && models.First().Properties.DistinctBy(property => property.Group).Count() == 1;

                properties = models.SelectMany(model => model.Properties).ToList();

                SetPropertyFromParentProperty<ValueProperty, double>(property => property.MinimumValue, nameof(MinimumValue), ref minimumValue);
                SetPropertyFromParentProperty<ValueProperty, double>(property => property.MaximumValue, nameof(MaximumValue), ref maximumValue);
                SetPropertyFromParentProperty<ValueProperty, int>(property => property.DecimalDigits, nameof(DecimalDigits), ref decimalDigits);
                // Percent display is inferred from whether the format strings end in "%".
                SetPropertyFromParentProperty<StringProperty, bool>(property => !property.Value.EndsWith("%"), nameof(IsPercentHidden), ref isPercentHidden);
                SetPropertyFromParentProperty<BooleanProperty, bool>(property => !property.Value, nameof(IsTextHidden), ref isTextHidden);
            }

            // The bound list is replaced on the main thread; the resulting CollectionChanged
            // refreshes the commands after isAnimated has been updated.
            AsyncDispatcher.ExecuteOnMainThreadAsync(() =>
            {
                SmartDiagrams.Clear();
                SmartDiagrams.AddRange(models);
            }, true);
        }

        /// <summary>
        /// Persists each model's pending edits.
        /// </summary>
        private void TryApplyCurrentChanges()
        {
            foreach (var model in SmartDiagrams)
            {
                model.Save();
            }
        }
        #endregion method
    }
}
