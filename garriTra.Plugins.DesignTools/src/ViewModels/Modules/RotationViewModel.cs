/*
 * Flips or rotates the selected shapes through two MvvmCross commands that are created on first
 * access. Each command wraps its change in the parent view model's undo-and-activate handler, with
 * its own failure message. Both commands are enabled only while a shape is selected, and they do
 * nothing when given a null argument.
 */
using System;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Rotation;
using MvvmCross.Commands;
namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
	public class RotationViewModel : BasicViewModel
	{
		public RotationViewModel()
			: base(1, DesignToolsKind.Rotation, (Helpers.ApplicationHelper.Version)14)
		{
		}

	
		private IMvxCommand<MsoFlipCmd?> _flipCommand;
		public IMvxCommand<MsoFlipCmd?> FlipCommand
		{
			get
			{
				return _flipCommand ?? (_flipCommand = new MvxCommand<MsoFlipCmd?>(new Action<MsoFlipCmd?>(ExecuteFlip), new Func<MsoFlipCmd?, bool>(CanFlip)));
			}
		}

		private async void ExecuteFlip(MsoFlipCmd? d)
		{
			if (d.HasValue)
			{
				await base.ParentViewModel.HandleWithUndoAndActive(delegate
				{
					// The null-conditional skips the flip when there is no shape range.
					base.ParentViewModel.ShapeRange?.Flip(d.Value);
				}, "fail to flip shapes");
			}
		}

		private bool CanFlip(MsoFlipCmd? d)
		{
			return base.ParentViewModel.IsShapeSelected;
		}
	
		private IMvxCommand<double?> _rotateCommand;
		public IMvxCommand<double?> RotateCommand
		{
			get
			{
				return _rotateCommand ?? (_rotateCommand = new MvxCommand<double?>(new Action<double?>(ExecuteRotate), new Func<double?, bool>(CanRotate)));
			}
		}

		private async void ExecuteRotate(double? d)
		{
			if (d.HasValue)
			{
				await base.ParentViewModel.HandleWithUndoAndActive(delegate
				{
					// The rotation is added to each shape's current angle rather than set
					// outright, and the double is narrowed to float for the interop call.
					base.ParentViewModel.ShapeRange?.IncrementRotation((float)d.Value);
				}, "fail to rotate shapes");
			}
		}

		private bool CanRotate(double? d)
		{
			return base.ParentViewModel.IsShapeSelected;
		}
	
	}
}
