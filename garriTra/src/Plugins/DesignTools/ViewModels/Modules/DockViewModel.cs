/*
 * Exposes a command that docks the currently selected shapes to an edge in the given orientation,
 * through a manager created once per view model. The command hands the work to the parent view
 * model's undo-aware handler, and it is only enabled while a parent exists and shapes are
 * selected.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using System;
using MvvmCross.Commands;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Dock;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    public class DockViewModel : BasicViewModel
    {
        public DockViewModel() : 
            base(DesignToolsKind.Dock, Helpers.ApplicationHelper.Version.PowerPoint2003, 1)
        {
            this.dockShapesManager = new DockShapesManager();
        }

        private readonly DockShapesManager dockShapesManager;


        /// <summary>
        /// Built lazily on first read of DockShapeCommand and reused afterwards, so bindings always
        /// see the same command instance.
        /// </summary>
        private IMvxCommand<DockShapeOrientation?> dockShapeCommand;

        /// <summary>
        /// 贴边命令
        /// </summary>
        public IMvxCommand<DockShapeOrientation?> DockShapeCommand => (this.dockShapeCommand = this.dockShapeCommand ?? new MvvmCross.Commands.MvxCommand<DockShapeOrientation?>(async orientation =>
        {
            // A null orientation or a missing parent makes the command do nothing, so a bound control
            // that passes no parameter cannot reach Dock.
            if (orientation == null || this.ParentViewModel == null)
                return;
            // The undo label is "Dock " followed by the orientation's string form; ShapeRange is
            // read when the handler runs the action.
            await this.ParentViewModel.HandleWithUndoAndActive(() =>
            {
                this.dockShapesManager.Apply(this.ParentViewModel.ShapeRange, orientation.Value);
            }, string.Format("Dock {0}", orientation));

        }, orientation => this.ParentViewModel != null && this.ParentViewModel.IsShapeSelected));

    }
}
