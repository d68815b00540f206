/*
 * Positions the selected PowerPoint shapes for a chosen mode through one command, which runs as a
 * single delegate inside the parent's undo-and-activate wrapper. The delegate makes PowerPoint
 * visible. When the presentation holds exactly a horizontal guide followed by a vertical one, it
 * swaps in a fixed guide set on the presentation and on each design's slide master, and empties
 * each layout's guides. It then gives the presentation and current slide to the manager via
 * SetLines before calling Apply on the selection.
 */
using ApplicationHelper = garriTra.Helpers.ApplicationHelper;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using garriTra.Plugins.DesignTools.ViewModels;
using garriTra.Helpers;
using Application = Microsoft.Office.Interop.PowerPoint.Application;
using MsoTriState = Microsoft.Office.Core.MsoTriState;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Position;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
    /// <summary>
    /// 快速定位视图模型
    /// </summary>
    public class PositionViewModel : BasicViewModel
    {
        /// <summary>
        /// Created once per view model and reused on every command run, so SetLines and Apply on
        /// each run act on the same instance.
        /// </summary>
        private readonly PositionShapesManager _positionManager;

        public PositionViewModel() : base(DesignToolsKind.Position, ApplicationHelper.Version.PowerPoint2010, 1)
        {
            _positionManager = new PositionShapesManager();
        }

        #region 命令

        private IMvxCommand<PositionMode?> _dockCommand;
        /// <summary>
        /// Built on first access and cached in _dockCommand, so bindings always get the same
        /// command object.
        /// </summary>
        public IMvxCommand<PositionMode?> DockCommand => _dockCommand ?? (_dockCommand = new MvxCommand<PositionMode?>(async positionMode =>
        {
            // A null mode or a missing parent ends the command before any COM task is queued.
            if (!positionMode.HasValue || ParentViewModel == null) return;

            // The guide, slide and selection work runs inside this delegate; the command name is
            // passed as the second argument.
            await ParentViewModel?.HandleWithUndoAndActive(() =>
            {
                var ap = Application;
                if (ap != null)
                {
                    ap.Visible = MsoTriState.msoTrue;
                }

                var pre = ParentViewModel.ActivePresentation;
                if (pre == null) return;

                // 添加版心参考线
                var guides = pre.Guides;
                // Guides are rewritten only for this exact pattern: a presentation with three
                // guides, or with a vertical guide first, keeps its guides unchanged.
                if (guides.Count == 2
                    && guides[1].Orientation == PpGuideOrientation.ppHorizontalGuide
                    && guides[2].Orientation == PpGuideOrientation.ppVerticalGuide)
                {
                    // The same twelve orientation and position pairs go to the presentation and to
                    // every slide master.
                    var l2D = new List<Tuple<PpGuideOrientation, double>>
                    {
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 52.8f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 907.2f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 81),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 89.1f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 491.4f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 483.3f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 52.8f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppVerticalGuide, 907.2f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 81),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 89.1f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 491.4f),
                        new Tuple<PpGuideOrientation, double>(PpGuideOrientation.ppHorizontalGuide, 483.3f)
                    };

                    // Clearing first means Init starts from an empty collection.
                    guides.Clear();
                    guides.Init(l2D);

                    foreach (var design in pre.Designs.OfType<Design>())
                    {
                        design.SlideMaster.Guides.Clear();
                        design.SlideMaster.Guides.Init(l2D);
                        // Custom layouts are only cleared and get no entries from the list.
                        foreach (var layout in design.SlideMaster.CustomLayouts.OfType<CustomLayout>())
                        {
                            layout.Guides.Clear();
                        }
                    }
                }

                var window = ParentViewModel.ActiveWindow;
                if (window != null)
                {
                    // The current slide is taken as a plain object and passed to SetLines without
                    // a cast.
                    object slide = window.View.Slide;
                    _positionManager.SetLines(ParentViewModel.ActivePresentation, slide);
                }

                // Runs whether or not SetLines ran above, using the mode value already checked for
                // null.
                _positionManager.Apply(ParentViewModel.ActiveWindow.Selection.ShapeRange, positionMode.Value);
            }, nameof(DockCommand));
        }));

        #endregion
    }
}
