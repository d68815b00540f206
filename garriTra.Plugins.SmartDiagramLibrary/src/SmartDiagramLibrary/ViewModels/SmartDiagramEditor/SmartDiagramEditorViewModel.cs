/*
 * Tracks the PowerPoint shape the user selects and wraps it in a SmartDiagramItem for the editor
 * view. When the selection handler sees a different shape, it saves and cleans up the previous
 * item. It then builds a new item from the selected shape, but only if that shape has non-blank
 * alternative text. AutoRefresh is copied into the item's IsEditable flag both when it changes and
 * when a new item is created. IsHelpVisible is true whenever no item is loaded.
 */
using System;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.SmartDiagram.Models;
using garriTra.Plugins.SmartDiagramLibrary.Properties;
using garriTra.Plugins.SmartDiagramLibrary.Views;
using Microsoft.Office.Interop.PowerPoint;
using MahApps.Metro.Controls.Dialogs;

namespace garriTra.Plugins.SmartDiagramLibrary.ViewModels.SmartDiagramEditor
{
    public partial class SmartDiagramEditorViewModel : MetroFuncWindowModel
    {
        public SmartDiagramEditorViewModel()
            : this(null)
        {
        }

        public SmartDiagramEditorViewModel(IDialogCoordinator dialogCoordinator = null)
            : base(dialogCoordinator)
        {
            // Assigned to the field rather than the property, so the default of true raises no
            // change notification and touches no item.
            _autoRefresh = true;
            Header = Resources.SmartDiagramEditor;
            ContentType = typeof(SmartDiagramEditorView);
        }

        public SmartDiagramItem SmartDiagramItem
        {
            get
            {
                return _smartDiagramItem;
            }
            set
            {
                Set(() => SmartDiagramItem, ref _smartDiagramItem, value);
            }
        }

        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                // Set returns false when the value is unchanged, so IsEditable is only pushed to
                // the item on a real change.
                if (!Set(() => AutoRefresh, ref _autoRefresh, value)) return;
                if (SmartDiagramItem != null)
                {
                    SmartDiagramItem.IsEditable = value;
                }
            }
        }

        public bool IsHelpVisible
        {
            get
            {
                return _isHelpVisible;
            }
            set
            {
                Set(() => IsHelpVisible, ref _isHelpVisible, value);
            }
        }

        public RelayCommand SaveCommand
        {
            get
            {
                return _saveCommand ?? (_saveCommand = new RelayCommand(ExecuteSaveCommand));
            }
        }

        private void ApplicationOnWindowSelectionChange(Selection selection)
        {
            var shapes = selection.GetSelectedShapeRange(false);
            if (shapes != null)
            {
                // PowerPoint shape ranges are 1-based, so index Count picks the last shape of a
                // multi-shape selection.
                var shape = shapes[shapes.Count];
                var id = shape.Id;
                // Reselecting the shape already being edited leaves the current item alone; with
                // no item or root shape, the null-conditional chain compares as different.
                if (!id.Equals(_smartDiagramItem?.RootShape?.Id))
                {
                    ClearLastShape();
                    // Only shapes with non-blank alternative text are loaded as diagrams; any
                    // other shape leaves the editor empty after the previous item is cleared.
                    if (!string.IsNullOrWhiteSpace(shape.GetAlternativeText()))
                    {
                        var smartDiagramItem = new SmartDiagramItem();
                        smartDiagramItem.Populate(shape);
                        smartDiagramItem.IsEditable = AutoRefresh;
                        SmartDiagramItem = smartDiagramItem;
                    }
                }
            }
            else
            {
                ClearLastShape();
            }
            IsHelpVisible = SmartDiagramItem == null;
        }

        private void ClearLastShape()
        {
            if (_smartDiagramItem != null)
            {
                // Save runs before Cleanup so edits to the outgoing shape are written while the
                // item is still intact.
                _smartDiagramItem.Save();
                _smartDiagramItem.Cleanup();
            }
            SmartDiagramItem = null;
        }

        private void ExecuteSaveCommand()
        {
            SmartDiagramItem?.Save();
        }
    }
}
