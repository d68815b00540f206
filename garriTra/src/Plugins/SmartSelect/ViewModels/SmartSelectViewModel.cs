/*
 * Drives a PowerPoint dialog that selects shapes sharing chosen traits with a reference shape, or
 * inverts the current selection. Initialization loads the saved trait settings over the defaults
 * and subscribes to the window selection change event. Each selection change caches the selection,
 * the selected shapes, the last shape and a pool of candidate shapes. Select and Inverse then read
 * those caches, while _isInternalChange mutes the handler during the plugin's own selection
 * changes. Finalization unsubscribes and saves the traits.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using garriTra.Plugins.SmartSelect.Models;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using Vanara.Extensions.Reflection;
using garriTra.Helpers.SettingsHelper;
using garriTra.Themes.Extensions.Models;
using garriTra.Themes.Extensions.Helpers;

namespace garriTra.Plugins.SmartSelect.ViewModels
{
    public class SmartSelectViewModel : MetroFuncDialogModel
    {
        private IMvxCommand _showInverseCommand;
        private IMvxCommand _deselectCommand;
        /// <summary>
        /// True while Execute or ShowInverse changes the selection, so CheckForLastShape ignores
        /// the change events those calls raise and the cached reference shape and pool stay as they
        /// were.
        /// </summary>
        private bool _isInternalChange;
        private Shape _lastShape;
        private IEnumerable<Shape> _selectedShapes;
        private IMvxCommand _selectCommand;
        private Selection _selection;
        private ObservableCollection<ISmartShape> _smartShapes;
        /// <summary>
        /// Candidate pool: the items of the first selected group when shapes inside a group are
        /// selected, otherwise every shape on the last shape's parent; null when the selection
        /// holds neither shapes nor text.
        /// </summary>
        private IEnumerable<Shape> _shapesInLastGroup;

        public SmartSelectViewModel()
        {
            Title = Properties.Resources.RibbonButtonSmartSelect_Label;

            // UserSettings replaces entries in place, so the count and order of traits stay as
            // listed here.
            SmartShapes = new ObservableCollection<ISmartShape>
            {
                new SmartShapeWithAutoShapeType(),
                new SmartShapeWithFillType(),
                new SmartShapeWithFillForeColor(),
                new SmartShapeWithLineColor(),
                new SmartShapeWithLineWeight(),
                new SmartShapeWithTextColor(),
                new SmartShapeWithOpacity()
            };
        }

        public bool IsEditorVisible {
            get { return _lastShape != null; }
        }

        public ObservableCollection<ISmartShape> SmartShapes {
            get { return _smartShapes; }
            set { _smartShapes = value; }
        }

        public IMvxCommand SelectCommand {
            // Disabled with no reference shape or when it is a group, since trait values are read
            // from one shape.
            get { return _selectCommand ?? (_selectCommand = new MvxCommand(OnSelectClicked, () => _lastShape != null && _lastShape.Type != MsoShapeType.msoGroup)); }
        }

        public override async Task InitializeViewModel()
        {
            await base.InitializeViewModel();
            // Saved traits are loaded before the first CheckForLastShape, so the caches and editor
            // start from the saved settings.
            UserSettings();
            if (Application != null)
                Application.WindowSelectionChange += CheckForLastShape;
            // Passing null makes the handler read the active window's selection, covering a
            // selection made before the dialog opened.
            CheckForLastShape(null);
        }

        public override async Task FinalizeViewModel()
        {
            if (Application != null)
                Application.WindowSelectionChange -= CheckForLastShape;
            UpdateSmartShapesSetting();
            await base.FinalizeViewModel();
        }

        private async void OnSelectClicked()
        {
            await this.Try(Execute, Properties.PluginResources.Progress_UpdatingSelection);
            // Clears the flag again after Try returns, so later selection changes are handled even
            // when Execute stopped before its own reset.
            _isInternalChange = false;
        }

        public IMvxCommand DeselectCommand
        {
            // With no cached selection the null-conditional call makes this a no-op.
            get { return _deselectCommand ?? (_deselectCommand = new MvxCommand(() => _selection?.Unselect())); }
        }

        public IMvxCommand SelectInverseCommand {
            get {
                return _showInverseCommand ?? (_showInverseCommand = new MvxAsyncCommand(ShowInverse, () => _lastShape != null));
            }
        }

        private async Task ShowInverse()
        {
            _isInternalChange = true;
            await this.Try(NavigateInverse, Properties.PluginResources.Progress_UpdatingSelection);
            _isInternalChange = false;

            // An empty property name tells bindings that every property may have changed.
            RaisePropertyChanged(string.Empty);
        }

        private void CheckForLastShape(Selection selection)
        {
            if (_isInternalChange) {
                return;
            }
            // The event supplies the new selection; the null from InitializeViewModel falls back
            // to the active window's.
            _selection = selection ?? (ActiveWindow?.Selection);

            switch (_selection?.Type) {
                case PpSelectionType.ppSelectionShapes:
                case PpSelectionType.ppSelectionText: {
                        // A child shape range means shapes inside a group are selected;
                        // ShapeRange[1] is the first item, as PowerPoint collections start at 1.
                        if (_selection.HasChildShapeRange) {
                            _selectedShapes = _selection.ChildShapeRange.OfType<Shape>();
                            _lastShape = _selectedShapes.LastOrDefault();
                            _shapesInLastGroup = _selection.ShapeRange[1].GroupItems.OfType<Shape>();
                        } else {
                            _selectedShapes = _selection.ShapeRange.OfType<Shape>();
                            _lastShape = _selectedShapes.LastOrDefault();
                            var parentShape = _lastShape?.Parent;
                            // The parent (slide, master or layout) is late-bound, so its "Shapes"
                            // property is read by reflection; with no parent the group stays null
                            // and Select or Inverse selects nothing.
                            _shapesInLastGroup = parentShape?.GetPropertyValue<Shapes>("Shapes")?.OfType<Shape>();
                        }

                        break;
                    }
                default: {
                        _shapesInLastGroup = null;
                        _selectedShapes = null;
                        _lastShape = null;

                        break;
                    }
            }

            SelectCommand.RaiseCanExecuteChanged();
            SelectInverseCommand.RaiseCanExecuteChanged();
            RaisePropertyChanged(nameof(IsEditorVisible));
        }

        private void UserSettings ()
        {
            // Saved trait settings replace defaults only where the trait matches; unknown saved
            // entries are ignored and unsaved defaults stay.
            var settingsShapes = Properties.Settings.Default.GetJsonSetting<UserSettings>(nameof(Properties.Settings.SmartShapeSettings), true).SmartShapes;

            foreach (var shape in settingsShapes)
            {
                // Entries match by SmartShapeStyle; if two saved entries share a style, the later
                // one overwrites the same slot and wins.
                var userSetting = SmartShapes.FirstOrDefault(sh => sh.SmartShapeStyle == shape.SmartShapeStyle);
                if (userSetting != null)
                {
                    int index = SmartShapes.IndexOf(userSetting);
                    SmartShapes[index] = shape;
                }
            }
        }

        private void UpdateSmartShapesSetting()
        {
            var filesSourceSettings = new UserSettings(SmartShapes);

            Properties.Settings.Default.SetJsonSetting(nameof(Properties.Settings.SmartShapeSettings), filesSourceSettings, true);
        }

        private Task Execute()
        {
            _isInternalChange = true;
            _selection?.Unselect();

            // Every trait records its reference value from the last shape before any candidate is
            // tested.
            foreach (var setting in SmartShapes) {
                setting.InitializeShape(_lastShape);
            }

            if (_shapesInLastGroup != null) {
                foreach (var shape in _shapesInLastGroup) {
                    // An AND over all traits: a candidate is selected only when every trait
                    // accepts it, and once one returns false the && skips calling IsNeedToSelect
                    // on the rest.
                    if (SmartShapes.Aggregate(true,
                        (current, smartShape) => current && smartShape.IsNeedToSelect(shape))) {
                        // msoFalse adds the shape to the selection instead of replacing it, so
                        // matches accumulate after the earlier Unselect.
                        shape.Select(MsoTriState.msoFalse);
                    }
                }
            }

            _isInternalChange = false;

            RaisePropertyChanged(string.Empty);

            return Task.CompletedTask;
        }

        private async Task NavigateInverse()
        {
            if (_selectedShapes == null) {
                return;
            }

            _selection?.Unselect();

            // Membership is tested by shape Id; for example, with 5 candidates of which 2 were
            // selected, the other 3 become the new selection.
            var selectedIds = _selectedShapes.Select(shape => shape.Id).ToList();

            if (_shapesInLastGroup != null) {
                foreach (var shape in _shapesInLastGroup) {
                    if (!selectedIds.Contains(shape.Id)) {
                        shape.Select(MsoTriState.msoFalse);
                    }
                }
            }

            // Nothing here is truly awaited, so the method completes synchronously.
            await Task.CompletedTask;
        }
    }
}
