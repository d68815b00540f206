/*
 * Keeps a flyout editor bound to the smart diagram in the PowerPoint shape the user selects.
 * InitializeViewModel subscribes to WindowSelectionChange and loads the current selection. On each
 * change, the previously loaded item is saved and cleaned up before a new SmartDiagramItem is
 * built from the last selected shape with non-blank alternative text. AutoRefresh is mirrored into
 * the item's IsEditable, and FinalizeViewModel unsubscribes.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Models;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.SmartDiagram.Models;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Plugins.SmartDiagramLibrary.Properties;

namespace garriTra.Plugins.SmartDiagramLibrary.ViewModels
{
    public class SmartDiagramEditorViewModel : MetroFuncFlyoutModel
    {
        #region fields
        private bool _autoRefresh;
        private bool _isHelpVisible;
        private RelayCommand _saveCommand;
        private SmartDiagramItem _smartDiagram;
        #endregion
        #region constructors and desstructor
        public SmartDiagramEditorViewModel(IDialogCoordinator dialogCoordinator, IPluginHost host, IMetroDialogModel viewModel)
            : base(dialogCoordinator, host, viewModel)
        {
            _autoRefresh = true;

            Header = Resources.SmartDiagramEditor;
            ViewType = typeof(Views.SmartDiagramEditorView);
        }
        #endregion
        #region proteries
        public SmartDiagramItem SmartDiagramItem
        {
            get { return _smartDiagram; }
            set { Set(() => SmartDiagramItem, ref _smartDiagram, value); }
        }

        public bool AutoRefresh
        {
            get { return _autoRefresh; }
            set
            {
                // Set returns false for an unchanged value, so IsEditable is pushed only on a real
                // change; with no diagram loaded the flag is still stored and applied to the next
                // item built in OnSelectionChanged.
                if (!Set(() => AutoRefresh, ref _autoRefresh, value))
                    return;

                if (SmartDiagramItem == null)
                    return;

                SmartDiagramItem.IsEditable = value;
            }
        }

        /// <summary>
        /// help text block isvisibile
        /// </summary>
        public bool IsHelpVisible
        {
            get { return _isHelpVisible; }
            set { Set(() => IsHelpVisible, ref _isHelpVisible, value); }
        }

        
        #endregion
        #region comands

        /// <summary>
        /// 保存
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                return _saveCommand ?? (_saveCommand = new RelayCommand(SaveCommandExecute));
            }
        }
        #endregion
        #region functions

        /// <summary>
        /// 打开时加载所选的图示, 之后跟随选择变化
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            Application.WindowSelectionChange += OnSelectionChanged;
            // Loading the active window's selection at once shows a diagram that is already
            // selected when the flyout opens.
            if (Application.ActiveWindow != null)
                OnSelectionChanged(Application.ActiveWindow.Selection);
        }

        public override void FinalizeViewModel()
        {
            base.FinalizeViewModel();
            // Without this, selection changes would keep saving and replacing items after the
            // flyout closes.
            Application.WindowSelectionChange -= OnSelectionChanged;
        }

        private void OnSelectionChanged(Selection o)
        {
            ShapeRange currentRange = o.GetSelectedShapeRange(false);

            if (currentRange != null)
            {
                // With several shapes selected, only the last one in the range is considered.
                Shape currentShape = currentRange.Cast<Shape>().Last();
                var currentId = currentShape.Id;

                // Reselecting the loaded shape does nothing, so its edits are not reloaded.
                // Example: with RootShape Id 7 loaded, selecting shape 7 is ignored. Selecting
                // shape 12 saves 7 and loads 12 if its alternative text is non-blank. With nothing
                // loaded, the comparison is against null and always proceeds.
                if (!currentId.Equals(_smartDiagram?.RootShape?.Id))
                {
                    SmartDiagramItemSave();
                    if (!string.IsNullOrWhiteSpace(currentShape.GetAlternativeText()))
                    {
                        var smartDiagramItem = new SmartDiagramItem();
                        smartDiagramItem.Populate(currentShape);
                        smartDiagramItem.IsEditable = AutoRefresh;

                        SmartDiagramItem = smartDiagramItem;
                    }
                }
            }
            else
            {
                SmartDiagramItemSave();
            }

            // Help shows whenever no item is loaded, including after selecting a shape with blank
            // alternative text.
            IsHelpVisible = SmartDiagramItem == null;
        }

        /// <summary>
        /// 保存并关闭
        /// </summary>
        private void SmartDiagramItemSave()
        {
            if (_smartDiagram != null)
            {
                // Save runs before Cleanup, and the property is then cleared so the view drops the
                // item.
                _smartDiagram.Save();
                _smartDiagram.Cleanup();
            }

            SmartDiagramItem = null;
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void SaveCommandExecute()
        {
            // Saves without cleanup, so the item stays loaded and editable.
            SmartDiagramItem?.Save();
        }
        #endregion
    }
}
