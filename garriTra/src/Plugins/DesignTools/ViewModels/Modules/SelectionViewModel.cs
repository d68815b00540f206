/*
 * Exposes PowerPoint selection actions (z-order, group, ungroup, ungroup all, hide or show shapes,
 * the selection pane and a smart-select plugin) as lazily created MvvmCross commands for a
 * design-tools module. Each command's action reads the current selection through ParentViewModel,
 * either its ShapeRange or its ActiveWindow. Each action returns early when there is no parent and
 * does its PowerPoint interop work inside Task.Run. The CanExecute predicates for z-order and
 * grouping test that same ShapeRange, so those commands report disabled when no shape range
 * exists. The smart-select command reaches another plugin only through reflection on the add-in's
 * plugin list.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using garriTra.Models;
using garriTra.Plugins.DesignTools.Models;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using garriTra.Helpers;
using MsoZOrderCmd = garriTra.Plugins.DesignTools.Models.Selection.MsoZOrderCmd;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class SelectionViewModel : BasicViewModel
    {
        /// <summary>
        /// Backing fields for the command properties; each stays null until its property is first
        /// read, then holds the one command instance returned from then on.
        /// </summary>
        private IMvxCommand _groupCommand;
        private IMvxCommand _showOrHideShapesCommand;
        private IMvxCommand _showSelectionPane;
        private IMvxCommand _showSmartSelectCommand;
        private IMvxCommand _unGroupAllCommand;
        private IMvxCommand _unGroupCommand;
        private IMvxCommand<MsoZOrderCmd?> _zOrderCommand;

        /// <summary>
        /// Registers the module under DesignToolsKind.Selection; the version constant and the 1 are
        /// passed to BasicViewModel unchanged.
        /// </summary>
        public SelectionViewModel() : base(DesignToolsKind.Selection, ApplicationHelper.Version.PowerPoint2003, 1)
        {
        }

        public IMvxCommand ShowOrHideShapesCommand
        {
            // No CanExecute is given, so this command is always enabled; MvxAsyncCommand awaits
            // RunShowOrHideShapesCommand.
            get { return _showOrHideShapesCommand ?? (_showOrHideShapesCommand = new MvxAsyncCommand(RunShowOrHideShapesCommand)); }
        }

        private async Task RunShowOrHideShapesCommand()
        {
            if (ParentViewModel == null) return;
            // HideOrUnHideShapes runs on a thread-pool thread, so the PowerPoint calls happen off
            // the caller's thread.
            await Task.Run(() =>
            {
                HideOrUnHideShapes();
            });
        }

        public IMvxCommand<MsoZOrderCmd?> ZOrderCommand
        {
            // The parameter is nullable so a binding without a value reaches ExecuteZOrderCommand
            // and is ignored there; the CanExecute predicate ignores the parameter and only checks
            // for a shape range.
            get { return _zOrderCommand ?? (_zOrderCommand = new MvxCommand<MsoZOrderCmd?>(ExecuteZOrderCommand, ZOrderCommandCanExecute)); }
        }

        /// <summary>
        /// As an async void handler, the command sees the call finish at the first await while
        /// ZOrder still runs on the pool thread.
        /// </summary>
        private async void ExecuteZOrderCommand(MsoZOrderCmd? zOrderCmd)
        {
            if (!zOrderCmd.HasValue) return;
            if (ParentViewModel == null) return;
            await Task.Run(() =>
            {
                // The cast between the two MsoZOrderCmd enums keeps the underlying integer, so the
                // plugin enum's members must line up with the Office enum's values.
                ParentViewModel.ShapeRange.ZOrder((Microsoft.Office.Core.MsoZOrderCmd)zOrderCmd.Value);
            });
        }

        private bool ZOrderCommandCanExecute(MsoZOrderCmd? zOrderCmd)
        {
            if (ParentViewModel == null) return false;
            return ParentViewModel.ShapeRange != null;
        }

        public IMvxCommand GroupCommand
        {
            get { return _groupCommand ?? (_groupCommand = new MvxCommand(Group, GroupCommandCanExecute)); }
        }

        private async void Group()
        {
            if (ParentViewModel == null) return;
            await Task.Run(() =>
            {
                // The null-conditional covers ParentViewModel becoming null between the check
                // above and this pool-thread call.
                ParentViewModel?.ShapeRange.Group();
            });
        }

        private bool GroupCommandCanExecute()
        {
            if (ParentViewModel == null) return false;
            // Any count other than 1 enables grouping: a range of 3 shapes gives true, a range of
            // 1 gives false.
            return ParentViewModel.ShapeRange != null && ParentViewModel.ShapeRange.Count != 1;
        }

        public IMvxCommand UnGroupCommand
        {
            get { return _unGroupCommand ?? (_unGroupCommand = new MvxCommand(UnGroup, UnGroupCommandCanExecute)); }
        }

        private async void UnGroup()
        {
            if (ParentViewModel == null) return;
            await Task.Run(() =>
            {
                ParentViewModel?.ShapeRange.Ungroup();
            });
        }

        /// <summary>
        /// One selected shape enables ungrouping only when it is a group. With any other count, at
        /// least one selected shape must be a group.
        /// </summary>
        private bool UnGroupCommandCanExecute()
        {
            if (ParentViewModel == null) return false;
            if (ParentViewModel.ShapeRange != null)
            {
                if (ParentViewModel.ShapeRange.Count != 1)
                {
                    var shapeRange = ParentViewModel.ShapeRange;
                    if (shapeRange == null) return false;
                    // OfType<Shape> enumerates the COM range as typed shapes, and Any stops at the
                    // first group it finds.
                    return shapeRange.OfType<Shape>().Any(shape => shape.Type == MsoShapeType.msoGroup);
                }
                // ShapeRange indexing is 1-based, so [1] is the only shape in this range.
                return ParentViewModel.ShapeRange[1].Type == MsoShapeType.msoGroup;
            }
            return false;
        }

        public IMvxCommand UnGroupAllCommand
        {
            get { return _unGroupAllCommand ?? (_unGroupAllCommand = new MvxCommand(UnGroupAll, UnGroupAllCommandCanExecute)); }
        }

        private async void UnGroupAll()
        {
            if (ParentViewModel == null) return;
            await Task.Run(() =>
            {
                // Takes a snapshot with ToList so the loop does not walk the live range while its
                // groups are being broken up. Only groups can be ungrouped; other shapes stay.
                foreach (var shape in ParentViewModel.ShapeRange.OfType<Shape>().Where(shape => shape.Type == MsoShapeType.msoGroup).ToList())
                {
                    // Ungroup replaces the group with its members on the slide; because the list
                    // was taken beforehand, members that are themselves groups are not visited by
                    // this loop.
                    shape.Ungroup();
                }
            });
        }

        /// <summary>
        /// Same test as UnGroupCommandCanExecute, so UnGroup and UnGroupAll are enabled and
        /// disabled together.
        /// </summary>
        private bool UnGroupAllCommandCanExecute()
        {
            if (ParentViewModel == null) return false;
            if (ParentViewModel.ShapeRange != null)
            {
                if (ParentViewModel.ShapeRange.Count != 1)
                {
                    var shapeRange = ParentViewModel.ShapeRange;
                    if (shapeRange == null) return false;
                    return shapeRange.OfType<Shape>().Any(shape => shape.Type == MsoShapeType.msoGroup);
                }
                return ParentViewModel.ShapeRange[1].Type == MsoShapeType.msoGroup;
            }
            return false;
        }

        public IMvxCommand ShowSelectionPaneCommand
        {
            get { return _showSelectionPane ?? (_showSelectionPane = new MvxCommand(ShowSelectionPane, ShowSelectionPaneCanExecute)); }
        }

        private async void ShowSelectionPane()
        {
            if (ParentViewModel == null) return;
            await Task.Run(() =>
            {
                // ExecuteMso runs the built-in ribbon control named SelectionPane; when
                // Application is null the call is skipped.
                Application?.CommandBars.ExecuteMso("SelectionPane");
            });
        }

        /// <summary>
        /// Always enabled, even without the parent. In that case ShowSelectionPane returns without
        /// doing anything.
        /// </summary>
        private bool ShowSelectionPaneCanExecute()
        {
            return true;
        }

        public IMvxCommand ShowSmartSelectCommand
        {
            // No CanExecute is given, so this command is always enabled. ShowSmartSelect returns
            // early when the parent, the add-in or the plugin is missing.
            get { return _showSmartSelectCommand ?? (_showSmartSelectCommand = new MvxCommand(ShowSmartSelect)); }
        }

        private async void ShowSmartSelect()
        {
            if (ParentViewModel == null) return;
            await Task.Run(() =>
            {
                var addin = Addin;
                if (addin == null) return;
                // Matches the plugin by its exact full type name, so no compile-time reference to
                // that plugin is needed; the first match wins.
                var plugin = addin.Plugins?.FirstOrDefault(item => item.GetType().FullName == "garriTra.Plugins.SmartSelect.Plugin");
                if (plugin == null) return;
                // Looks up the public ExecuteCommand overload taking one IRibbonControl and calls
                // it with null as the control; if no such method exists, the ?. skips the call.
                plugin.GetType().GetMethod("ExecuteCommand", new Type[] {typeof(IRibbonControl)})?.Invoke(plugin, new object[] {null});
            });
        }

        /// <summary>
        /// With a shape range selected, every selected shape is hidden; without one, every shape on
        /// the selected slides is made visible, including shapes hidden earlier by this method.
        /// </summary>
        private void HideOrUnHideShapes()
        {
            if (ParentViewModel?.ShapeRange != null)
            {
                var shapeRange = ParentViewModel?.ShapeRange;
                if (shapeRange == null) return;
                foreach (Shape shape in shapeRange)
                {
                    shape.Visible = MsoTriState.msoFalse;
                }
            }
            else
            {
                // The window's Selection supplies the SlideRange, so the slides chosen in the
                // window decide which shapes reappear.
                var selection = ParentViewModel?.ActiveWindow?.Selection;
                if (selection == null) return;
                foreach (var shape in selection.SlideRange.Shapes.OfType<Shape>())
                {
                    shape.Visible = MsoTriState.msoTrue;
                }
            }
        }
    }
}
