/*
 * A PowerPoint design-tools panel that offers three commands: resize a multi-shape selection
 * through a ResizeShapesManager, and swap two selected shapes either by their full rectangles or
 * by their centres. Each command runs its work through the parent view model's
 * HandleWithUndoAndActive with a failure message, and it is enabled by the parent's selection
 * flags. Both swaps go through ExchangeShapePosition, which reads both rectangles, runs the swap
 * and then calls Reorder to trade the shapes' stacking order too.
 */
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.DesignTools.Models;
using garriTra.Plugins.DesignTools.Models.Resize;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using System;
using System.Linq;
using System.Windows;
using Point = System.Windows.Point;
using garriTra.Helpers.ComHelper;

namespace garriTra.Plugins.DesignTools.ViewModels.Modules
{
	/// <summary>
	/// 尺寸与位置面板
	/// </summary>
	public class SizeViewModel : BasicViewModel
	{
		#region 构造函数
		public SizeViewModel() : base(DesignToolsKind.Size) { _resizeShapesManager = new ResizeShapesManager(); }
		#endregion

		#region 私有字段
		private readonly ResizeShapesManager _resizeShapesManager;
		#endregion

		#region 命令
		private IMvxCommand<ResizeShapeMode?> _resizeShapesForceCommand;
		public IMvxCommand<ResizeShapeMode?> ResizeShapesForceCommand
		{
			get
			{
				return _resizeShapesForceCommand ??
					   (_resizeShapesForceCommand = new MvxCommand<ResizeShapeMode?>(async d =>
					   {
						   // The mode is nullable, and a null mode does nothing.
						   if (d != null) await ParentViewModel.HandleWithUndoAndActive(() => _resizeShapesManager.Apply(ParentViewModel.ShapeRange, d.Value), "fail to resize shape");
					   }, d => ParentViewModel.IsTwoOrMoreShapesSelected));
			}
		}

		private IMvxCommand _exchangePositionForceCommand;
		public IMvxCommand ExchangePositionForceCommand
		{
			get
			{
				return _exchangePositionForceCommand ??
					   (_exchangePositionForceCommand = new MvxCommand(async () => await ParentViewModel.HandleWithUndoAndActive(ExchangePositionForce, "fail to force exchange position"), () => ParentViewModel.IsTwoShapesSelected));
			}
		}

		private IMvxCommand _exchangePositionCommand;
		public IMvxCommand ExchangePositionCommand
		{
			get
			{
				return _exchangePositionCommand ??
					   (_exchangePositionCommand = new MvxCommand(async () => await ParentViewModel.HandleWithUndoAndActive(ExchangePosition, "fail to exchange position"), () => ParentViewModel.IsTwoShapesSelected));
			}
		}

		#endregion

		#region 私有方法

		/// <summary>
		/// Takes the first two shapes of the selection, which the IsTwoShapesSelected guard
		/// provides. Both rectangles are read before either shape moves, so the second move still
		/// sees the first shape's old place.
		/// </summary>
		private void ExchangeShapePosition(Action<Shape, Shape, Rect, Rect> action)
		{
			var shapes = ParentViewModel.ShapeRange.OfType<Shape>().ToList();
			var shape1 = shapes[0];
			var shape2 = shapes[1];
			shape1.LockAspectRatio = MsoTriState.msoFalse;
			shape2.LockAspectRatio = MsoTriState.msoFalse;
			Rect rect1 = shape1.GetRect();
			Rect rect2 = shape2.GetRect();
			action(shape1, shape2, rect1, rect2);
			Reorder(shape1, shape2);
		}

		private void ExchangePositionForce()
		{
			this.ExchangeShapePosition((shape1, shape2, rect1, rect2) =>
			{
				shape1.RestoreRect(rect2);
				shape2.RestoreRect(rect1);
			});
		}

		private void ExchangePosition()
		{
			this.ExchangeShapePosition((shape1, shape2, rect1, rect2) =>
			{
				// Each shape keeps its own size and is centred on the other's old centre, with the
				// result cut to an integer. For example, a centre of (200,100) and a 50×30 shape
				// give Left 175 and Top 85.
				Point center1 = rect2.GetCenter();
				Point center2 = rect1.GetCenter();
				shape1.Left = (int)(center1.X - shape1.Width / 2.0f);
				shape1.Top = (int)(center1.Y - shape1.Height / 2.0f);

				shape2.Left = (int)(center2.X - shape2.Width / 2.0f);
				shape2.Top = (int)(center2.Y - shape2.Height / 2.0f);
			});
		}

		private void Reorder(Shape shape1, Shape shape2)
		{

			// Shapes inside a group are left in their stacking order.
			if (shape1.Child == MsoTriState.msoTrue || shape2.Child == MsoTriState.msoTrue) return;

			var shapes = ParentViewModel.ShapeRange.Parent.InvokeGetProperty<Shapes>("Shapes", true).OfType<Shape>().ToList();
			int index1 = shapes.IndexOf(shape1);
			int index2 = shapes.IndexOf(shape2);
			// The sign of dst picks the direction. For indices 2 and 5, shape1 moves forward and
			// shape2 moves back.
			int dst = index2 - index1;
			MsoZOrderCmd first, second;
			if (dst < 0)
			{
				first = MsoZOrderCmd.msoSendBackward;
				second = MsoZOrderCmd.msoBringForward;
			}
			else
			{
				first = MsoZOrderCmd.msoBringForward;
				second = MsoZOrderCmd.msoSendBackward;
			}
			int step = Math.Abs(dst);
			for (int i = 0; i < step - 1; i++)
			{
				shape1.ZOrder(first);
				shape2.ZOrder(second);
			}
			// With indices 2 and 5, step is 3. The loop makes two paired moves, then the final
			// forward move lands shape1 at 5 and shape2 at 2. Adjacent shapes need only this
			// single move.
			if (step % 2 == 0) shape2.ZOrder(second);
			else shape1.ZOrder(first);
		}
		#endregion
	}
}
