/*
 * Docks the selected shapes to a chosen orientation. The command hands the current shape range and
 * orientation to one DockShapesManager kept for the life of the view model, inside the parent's
 * HandleWithUndoAndActive call.
 */
using System;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Dock;
using MvvmCross.Commands;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules {
    public class DockViewModel : BasicViewModel {
        private readonly DockShapesManager _dockShapesManager;
        private IMvxCommand<DockShapeOrientation?> _dockShapeCommand;

        public DockViewModel() : base(DesignToolsKind.Dock) {
            this._dockShapesManager = new DockShapesManager();
        }

        public IMvxCommand<DockShapeOrientation?> DockShapeCommand =>
            this._dockShapeCommand ??= new MvxCommand<DockShapeOrientation?>(async orientation => {
                // A null orientation does nothing. The command can run only while the parent
                // reports two or more shapes selected.
                if (orientation.HasValue) {
                    await ParentViewModel.HandleWithUndoAndActive(() => {
                        _dockShapesManager.Apply(ParentViewModel.ShapeRange, orientation.Value);
                    }, $"fail to dock shape to {orientation}");
                }
            }, d => ParentViewModel.IsTwoOrMoreShapesSelected);
    }
}
