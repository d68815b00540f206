/*
 * Provides the Selection module's PowerPoint commands: z-order, group, ungroup, recursive
 * ungroup-all, opening the selection pane and starting smart select. Each command is built on
 * first access and then reused from its backing field. Each action runs through
 * ParentViewModel.HandleWithUndoAndActive with its own error message. Whether a command is enabled
 * depends on ParentViewModel's selection flags and its ShapeRange.
 */
using System;
using System.Linq;
using garriTra.Helpers.ShapesHelper;
using garriTra.Models;
using garriTra.Models.Helpers;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Selection;
using garriTra.Plugins.DesignTools.ViewModels;
using MvvmCross.Commands;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class SelectionViewModel : BasicViewModel
    {
        private IMvxCommand _groupCommand;
        private IMvxCommand _showSelectionPaneCommand;
        private IMvxCommand _showSmartSelectCommand;
        private IMvxCommand _unGroupAllCommand;
        private IMvxCommand _unGroupCommand;
        private IMvxCommand<MsoZOrderCmd?> _zOrderCommand;

        public SelectionViewModel() : base(DesignToolsKind.Selection)
        {
        }

        /// <summary>
        /// A null parameter does nothing. Otherwise the value is cast to the Office core enum and
        /// passed to ShapeRange.ZOrder.
        /// </summary>
        public IMvxCommand<MsoZOrderCmd?> ZOrderCommand => _zOrderCommand ?? (_zOrderCommand = new MvxCommand<MsoZOrderCmd?>(async d =>
        {
            if (d != null)
                await ParentViewModel.HandleWithUndoAndActive(() => ParentViewModel.ShapeRange.ZOrder((Microsoft.Office.Core.MsoZOrderCmd) d),
                    "fail to zOrder shape");
        }, d => ParentViewModel.IsShapeSelected));

        /// <summary>
        /// Enabled only when two or more shapes are selected and the selection is not a child
        /// range.
        /// </summary>
        public IMvxCommand GroupCommand => _groupCommand ?? (_groupCommand = new MvxCommand(async () =>
            await ParentViewModel.HandleWithUndoAndActive(() => ParentViewModel.ShapeRange.TryGroup(),
                    "fail to group shapes"),
            () => ParentViewModel.IsTwoOrMoreShapesSelected && !ParentViewModel.IsChildShapeRange));

        public IMvxCommand UnGroupCommand => _unGroupCommand ?? (_unGroupCommand = new MvxCommand(async () =>
            await ParentViewModel.HandleWithUndoAndActive(() => ParentViewModel.ShapeRange.TryUnGroup(),
                    "fail to un group shapes"), () =>
        {
            // A child range is always enabled. Otherwise at least one selected shape must be a
            // group, and a null ShapeRange gives false.
            if (ParentViewModel.IsShapeSelected)
            {
                if (!ParentViewModel.IsChildShapeRange)
                    return ParentViewModel.ShapeRange?.OfType<PowerPoint.Shape>().Any(shape => shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) ?? false;
                return true;
            }
            return false;
        }));

        public IMvxCommand UnGroupAllCommand => _unGroupAllCommand ?? (_unGroupAllCommand = new MvxCommand(async () =>
            await ParentViewModel.HandleWithUndoAndActive(() =>
                        {
                            // ToList copies the selection first, so the loop walks a fixed list
                            // while ungrouping changes the shapes on the slide.
                            foreach (var shape in ParentViewModel.ShapeRange.OfType<PowerPoint.Shape>().ToList())
                                UnGroupAllHelper(shape);
                        },
                        "fail to un-group all shapes"),
            () =>
            {
                // Same enablement rule as UnGroupCommand.
                if (ParentViewModel.IsShapeSelected)
                {
                    if (!ParentViewModel.IsChildShapeRange)
                        return ParentViewModel.ShapeRange?.OfType<PowerPoint.Shape>().Any(shape =>
                            shape.Type == Microsoft.Office.Core.MsoShapeType.msoGroup) ?? false;
                    return true;
                }
                return false;
            }));

        public IMvxCommand ShowSelectionPaneCommand => _showSelectionPaneCommand ?? (_showSelectionPaneCommand = new MvxCommand(async () =>
            await ParentViewModel.HandleWithUndoAndActive(() =>
                    {
                        // The predicate below always returns true, so this command is never
                        // disabled.
                        Application.CommandBars.ExecuteMso("SelectionPane");
                    },
                    "fail to show selection task pane"), () => true));

        public IMvxCommand ShowSmartSelectCommand => _showSmartSelectCommand ?? (_showSmartSelectCommand = new MvxCommand(async () =>
                await ParentViewModel.HandleWithUndoAndActive(() =>
                        {
                            // Calls another plugin's method by its plugin name and method name.
                            // With no predicate, the command stays enabled.
                            this.Addin.ExecutePluginMethod("garriTra.Plugins.SmartSelect", "RibbonButtonSmartSelect_OnAction");
                        },
                        "fail to show smart select function")));

        /// <summary>
        /// Flattens nested groups recursively: each group is ungrouped and its children processed
        /// the same way. For example, a group holding one shape and a sub-group of two shapes ends
        /// as three separate shapes.
        /// </summary>
        internal static void UnGroupAllHelper(PowerPoint.Shape shape)
        {
            if (shape.Type == Office.MsoShapeType.msoGroup)
            {
                var childShapeRange = shape.Ungroup();
                foreach (PowerPoint.Shape childShape in childShapeRange.OfType<PowerPoint.Shape>())
                {
                    UnGroupAllHelper(childShape);
                }
            }
            else
            {
                // Passing msoFalse as Replace adds the shape to the current selection instead of
                // replacing it, so every leaf shape ends up selected together.
                shape.Select(Office.MsoTriState.msoFalse);
            }
        }
    }
}
