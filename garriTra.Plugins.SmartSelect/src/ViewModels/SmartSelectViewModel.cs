/*
 * Runs the Smart Select dialog, which selects the shapes that pass every criterion against a
 * reference shape, or inverts the current PowerPoint selection. A private handler reads the
 * selection and caches three things: the selected shapes, the last of them as the reference, and
 * the candidate scope. The scope is either the group being edited or all shapes on the reference's
 * parent. Both commands work on this cache, set isSelecting while they change the selection, and
 * then call the handler once to refresh it.
 */
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SettingsHelper;
using garriTra.Models.DialogResult;
using garriTra.Plugins.SmartSelect.Models;
using garriTra.Plugins.SmartSelect.Properties;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using MvvmCross.Commands;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace garriTra.Plugins.SmartSelect.ViewModels
{
    public class SmartSelectViewModel : MetroFuncDialogModel
    { 
        private IMvxCommand deselectCommand;
        /// <summary>
        /// Set while a command rewrites the selection, so that the handler ignores calls until the
        /// command refreshes the cache itself.
        /// </summary>
        private bool isSelecting;
        private IMvxCommand selectCommand;
        private Shape selectedShape;
        private IEnumerable<Shape> shapesInShapeRange;
        private IMvxCommand selectInverseCommand;
        private IEnumerable<Shape> childShapesInShapeRange;
        private Selection sourceSelection;
        private ObservableCollection<ISmartShape> smartShapes;

        public SmartSelectViewModel()
        {
            Header = Resources.RibbonButtonSmartSelect_Label;
            // This list fixes the display order, and saved settings later replace entries in their
            // existing slots.
            SmartShapes = new ObservableCollection<ISmartShape>(new List<ISmartShape>
            {
                new SmartShapeWithAutoShapeType(),
                new SmartShapeWithFillType(),
                new SmartShapeWithFillForeColor(),
                new SmartShapeWithLineColor(),
                new SmartShapeWithLineWeight(),
                new SmartShapeWithTextColor(),
                new SmartShapeWithOpacity(),
            });
            InitializeSettings();
        }

        public bool IsEditorVisible => selectedShape != null;

        public ObservableCollection<ISmartShape> SmartShapes
        {
            get { return smartShapes; }
            set { smartShapes = value; }
        }

        public IMvxCommand SelectCommand
        {
            get
            {
                // Created once on first access. It can run only when a reference shape exists and
                // that shape is not a group.
                return selectCommand ?? (selectCommand = new MvxCommand(async () =>
                {
                    await this.Try(() =>
                    {
                        isSelecting = true;
                        try
                        {
                        // The selection is cleared first, and each match is then added with
                        // Select(msoFalse), which adds to the selection instead of replacing it.
                        sourceSelection.Unselect();
                        foreach (var smartShape in SmartShapes)
                        {
                            smartShape.InitializeShape(selectedShape);
                        }
                        foreach (var shape in childShapesInShapeRange)
                        {
                            // A shape is selected only if every criterion returns true. Once one
                            // returns false, && stops calling IsNeedToSelect for the rest. The
                            // reference shape is itself one of the candidates.
                            bool result = SmartShapes.Aggregate(true, (current, smartShape) => current && smartShape.IsNeedToSelect(shape));
                            if (result)
                            {
                                shape.Select(MsoTriState.msoFalse);
                            }
                        };
                        }
                        finally
                        {
                            // Reset in finally so that a failing COM call cannot leave the handler
                            // switched off.
                            isSelecting = false;
                        }
                        // Re-reads the new selection, so the last selected match becomes the next
                        // reference, and an empty result clears the cache.
                        sourceSelection_SelectionChanged();
                        return Task.CompletedTask;
                    }, "fail to smart select shapes");
                }, () => selectedShape != null && selectedShape.Type != MsoShapeType.msoGroup));
            }
        }

        public IMvxCommand DeselectCommand
        {
            get
            {
                // Only clears the PowerPoint selection and does not refresh the cached state.
                return deselectCommand ?? (deselectCommand = new MvxCommand(() => sourceSelection.Unselect()));
            }
        }

        public IMvxCommand SelectInverseCommand
        {
            get
            {
                return selectInverseCommand ?? (selectInverseCommand = new MvxAsyncCommand(async () =>
                {
                    isSelecting = true;
                    await this.Try(() =>
                    {
                        // Nothing has been cached yet, so there is nothing to invert.
                        if (shapesInShapeRange == null)
                        {
                            return Task.CompletedTask;
                        }
                        sourceSelection.Unselect();
                        // Ids are copied once so that the loop does not re-enumerate the COM
                        // selection for each candidate. Example: with shapes 2, 3, 4 and 5 in
                        // scope and 3 selected, the result is 2, 4 and 5.
                        var shapeIds = shapesInShapeRange.Select(x => x.Id).ToList();
                        foreach (var shape in childShapesInShapeRange)
                        {
                            if (!shapeIds.Contains(shape.Id))
                            {
                                shape.Select(MsoTriState.msoFalse);
                            }
                        };
                        return Task.CompletedTask;

                    }, "fail to select inverse shapes");
                    isSelecting = false;
                    sourceSelection_SelectionChanged();
                },
                 () => selectedShape != null));
            }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
        }


        private void sourceSelection_SelectionChanged(Selection sel = null)
        {
            if (isSelecting)
            {
                return;
            }
            // With no argument, the active window's selection is used. Either may be null, and
            // null falls into the default branch.
            sourceSelection = sel ?? ActiveWindow?.Selection;
            switch (sourceSelection?.Type)
            {
                case PpSelectionType.ppSelectionShapes:
                case PpSelectionType.ppSelectionText:
                    // Shapes were picked inside a group, so the candidates are the items of
                    // ShapeRange[1], the group itself, because COM collections start at 1.
                    if (sourceSelection.HasChildShapeRange)
                    {
                        shapesInShapeRange = sourceSelection.ChildShapeRange.OfType<Shape>();
                        selectedShape = shapesInShapeRange.LastOrDefault();
                        childShapesInShapeRange = sourceSelection.ShapeRange[1].GroupItems.OfType<Shape>();
                    }
                    else
                    {
                        // Otherwise the candidates are all shapes on the reference's parent, read
                        // through a late-bound Shapes property because Parent is typed as object.
                        shapesInShapeRange = sourceSelection.ShapeRange.OfType<Shape>();
                        selectedShape = shapesInShapeRange.LastOrDefault();
                        object parent = selectedShape?.Parent;
                        childShapesInShapeRange = parent == null
                            ? null
                            : parent.InvokeGetProperty<Shapes>("Shapes").OfType<Shape>();
                    }
                    break;
                default:
                    childShapesInShapeRange = null;
                    shapesInShapeRange = null;
                    selectedShape = null;
                    break;
            }
            // Both commands and the editor visibility depend on selectedShape, so all three are
            // re-evaluated.
            SelectCommand.RaiseCanExecuteChanged();
            SelectInverseCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => IsEditorVisible);
        }
        private void InitializeSettings()
        {
            var settings = SettingsHelper.LoadJsonSetting<UserSettings>(Settings.Default, "SmartShapeSettings", true);
            foreach (var shape in settings.SmartShapes)
            {
                // Entries are matched by runtime type. A saved criterion replaces the default of
                // the same class, types missing from the defaults are dropped, and if two saved
                // entries share a type the later one wins.
                var match = SmartShapes.FirstOrDefault(x => x.GetType() == shape.GetType());
                if (match != null)
                {
                    var index = SmartShapes.IndexOf(match);
                    SmartShapes[index] = shape;
                }
            }
        }
        private void SaveSettings()
        {
            SettingsHelper.SaveJsonSetting(Settings.Default, "SmartShapeSettings", new UserSettings(SmartShapes), true);
        }
    }
}
