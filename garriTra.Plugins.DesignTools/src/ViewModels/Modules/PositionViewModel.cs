/*
 * Docks the selected PowerPoint shapes according to a chosen PositionMode, through an MvvmCross
 * command that is created on first access. When run with a mode, it works inside the parent view
 * model's undo-and-activate wrapper and switches guides on. If the presentation holds exactly two
 * guides, a horizontal one followed by a vertical one, it replaces them with a fixed guide set on
 * the presentation and on each slide master, and strips the guides from every custom layout. It
 * then hands the viewed slide to the shapes manager and applies the mode to the selected shape
 * range, and the command is enabled only while a shape is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Position;
using MvvmCross.Commands;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
	public class PositionViewModel : BasicViewModel
	{
		/// <summary>
		/// A single instance lives as long as the view model, so every dock run calls SetLines and
		/// Apply on the same manager.
		/// </summary>
		private readonly PositionShapesManager _shapesManager = new PositionShapesManager();

		public PositionViewModel()
			: base(1, DesignToolsKind.Position, (Helpers.ApplicationHelper.Version)14)
		{
		}

	
		private IMvxCommand<PositionMode?> _dockCommand;
		public IMvxCommand<PositionMode?> DockCommand
		{
			get
			{
				// Built on first access and then cached, with CanDock deciding whether it is
				// enabled.
				return _dockCommand ?? (_dockCommand = new MvxCommand<PositionMode?>(new Action<PositionMode?>(ExecuteDock), new Func<PositionMode?, bool>(CanDock)));
			}
		}

		private async void ExecuteDock(PositionMode? d)
		{
			// A null mode returns at once, so the wrapper is never called.
			if (d.HasValue)
			{
				await base.ParentViewModel.HandleWithUndoAndActive(delegate
				{
					((PowerPoint._Application)base.Application).DisplayGuides = Microsoft.Office.Core.MsoTriState.msoTrue;
					PowerPoint.Presentation presentation = base.ParentViewModel.ActivePresentation;
					if (presentation == null)
					{
						// With no active presentation the delegate stops here, before touching any
						// guides or shapes.
						return;
					}
					PowerPoint.Guides guides = ((PowerPoint._Presentation)presentation).Guides;
					// Only this exact pair, horizontal first and vertical second, triggers the
					// replacement, and any other guide layout is left as it is.
					if (guides.Count == 2 && guides[1].Orientation == PowerPoint.PpGuideOrientation.ppGuideHorizontal && guides[2].Orientation == PowerPoint.PpGuideOrientation.ppGuideVertical)
					{
						List<Tuple<PowerPoint.PpGuideOrientation, double>> list = new List<Tuple<PowerPoint.PpGuideOrientation, double>>
						{
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideVertical, 52.8f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideVertical, 907.2f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 81.0),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 89.1f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 491.4f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 483.3f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideVertical, 52.8f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideVertical, 907.2f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 81.0),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 89.1f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 491.4f),
							new Tuple<PowerPoint.PpGuideOrientation, double>(PowerPoint.PpGuideOrientation.ppGuideHorizontal, 483.3f)
						};
						// The old guides are removed first so the new set does not add to them.
						GuidesHelper.RemoveGuides(guides);
						GuidesHelper.TryAddGuides(guides, list);
						foreach (PowerPoint.Design item in ((PowerPoint._Presentation)presentation).Designs.OfType<PowerPoint.Design>())
						{
							GuidesHelper.RemoveGuides(((PowerPoint._Master)item.SlideMaster).Guides);
							GuidesHelper.TryAddGuides(((PowerPoint._Master)item.SlideMaster).Guides, list);
							foreach (PowerPoint.CustomLayout item2 in ((PowerPoint._Master)item.SlideMaster).CustomLayouts.OfType<PowerPoint.CustomLayout>())
							{
								GuidesHelper.RemoveGuides(item2.Guides);
							}
						}
					}
					PowerPoint.DocumentWindow activeWindow = base.ParentViewModel.ActiveWindow;
					if (activeWindow != null)
					{
						object viewSlide = SlideHelper.GetViewSlide(activeWindow);
						_shapesManager.SetLines(base.ParentViewModel.ActivePresentation, viewSlide);
					}
					// This runs even when there is no active window, in which case SetLines was
					// skipped for this run.
					_shapesManager.Apply(base.ParentViewModel.ShapeRange, d.Value);
				}, "fail to align shapes to guides");
			}
		}

		private bool CanDock(PositionMode? d)
		{
			// The mode argument is ignored, and availability depends only on whether a shape is
			// selected.
			return base.ParentViewModel.IsShapeSelected;
		}
	
	}
}
