/*
 * Splits one selected PowerPoint shape into a grid of HorizontalCount by VerticalCount pieces,
 * with optional gaps between them. On start it reads the active selection, and SelectedShape holds
 * a single auto shape, freeform or picture, which also decides IsEditorVisible. ApplyCommand runs
 * ExecuteApplyAsync, which sizes the cells so that the pieces plus their gaps fill the original's
 * bounds. It then copies the shape to the clipboard, deletes it, and for each cell pastes a copy,
 * intersects it with a cell-sized rectangle and, for picture fills, re-places the crop. A flag set
 * during the run stops selection updates from reacting to these edits.
 */
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Plugins.MatrixCrop.Properties;
using garriTra.Theme.Core.Controls.DialogWindows;
using garriTra.Theme.Extensions.Helpers;
using garriTra.Theme.Extensions.Models;
using garriTra.Theme.Extensions.Mvx.Navigation;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Office = Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using static garriTra.Theme.Extensions.Properties.Resources;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace garriTra.Plugins.MatrixCrop.ViewModels
{
	public class MatrixCropViewModel
		: MetroFuncDialogModel
	{
		private IMvxCommand _cmdApply;
		private int _horizontalCount;
		private double _horizontalSpace;
		private bool _isHovering;
		private bool _isImageFilling;
		private bool _isEnabled;
		private PowerPoint::Shape _selectedObject;
		private int _verticalCount;
		private double _verticalSpace;
		private Window _window;

		/// <summary>
		/// Counts range from 1 to 20 in steps of 1, and spaces from 0 to 500 percent in steps of
		/// 0.1. The grid starts as 3 by 3 with no gaps.
		/// </summary>
		public MatrixCropViewModel()
		{
			CountMaximum = 20;
			CountMinimum = 1;
			CountInterval = 1;
			CountStringFormat = "{0:0}";

			SpaceMaximum = 500;
			SpaceMinimum = 0;
			SpaceInterval = .1;
			SpaceStringFormat = "{0:0.0}%";

			Header = Resources.RibbonButtonMatrixCrop_Label;

			_horizontalCount = 3;
			_verticalCount = 3;
			_horizontalSpace = 0;
			_verticalSpace = 0;
		}

		public PowerPoint::Shape SelectedShape
		{
			get => _selectedObject;
			set
			{
				// IsEditorVisible is derived from this field, so its change notice is raised only
				// when the assigned shape actually differs.
				if (SetProperty(ref _selectedObject, value))
					RaisePropertyChanged(nameof(IsEditorVisible));
			}
		}

		public int CountMaximum { get; }

		public int CountMinimum { get; }

		public int CountInterval { get; }

		public string CountStringFormat { get; }

		public double SpaceMaximum { get; }

		public double SpaceMinimum { get; }

		public double SpaceInterval { get; }

		public string SpaceStringFormat { get; }

		public bool IsEnabled
		{
			get => _isEnabled;
			set => SetProperty(ref _isEnabled, value);
		}

		public bool IsEditorVisible => _selectedObject != null;

		public int HorizontalCount
		{
			get => _horizontalCount;
			set => SetProperty(ref _horizontalCount, value);
		}

		public int VerticalCount
		{
			get => _verticalCount;
			set => SetProperty(ref _verticalCount, value);
		}

		public double HorizontalSpace
		{
			get => _horizontalSpace;
			set => SetProperty(ref _horizontalSpace, value);
		}

		public double VerticalSpace
		{
			get => _verticalSpace;
			set => SetProperty(ref _verticalSpace, value);
		}

		/// <summary>
		/// Created on first read and reused afterwards.
		/// </summary>
		public IMvxCommand ApplyCommand =>
						_cmdApply = _cmdApply ?? new MvxAsyncCommand(ExecuteApplyAsync);

		/// <summary>
		/// 初始化
		/// </summary>
		public override async Task InitializeViewModel()
		{
			await base.InitializeViewModel();

			// The editor opens already reflecting whether a usable shape is selected.
			PowerPoint::Selection s = ActiveWindow.Selection;
			UpdateSelectionShapeRange(s);
		}

		private async Task ExecuteApplyAsync()
		{
			// Held for the whole run so that UpdateSelectionShapeRange ignores the selection
			// changes caused by the deletes, pastes and selects below.
			_isImageFilling = true;

			var window = ActiveWindow;
			var isImageFill = false;

			await this.Try(async controller =>
				{
					controller.SetTitle(PleaseBePatient);
					controller.SetMessage(Applying);
					controller.SetCancelable(true);

					// Spaces are percentages of one piece's size, so an input of 10 becomes a
					// ratio of 0.1.
					var widthSpaceRatio = HorizontalSpace / 100;
					var heightSpaceRatio = VerticalSpace / 100;

					var shape = SelectedShape;

					// srectActual gives the grid's origin, size and centre; srectTrue is reapplied
					// to each pasted copy.
					var srectActual = PositionHelper.GetActualRect(shape);
					var srectTrue = PositionHelper.GetRect(shape);

					var swidth = srectActual.Width;
					var nwidth = GetNewSize(swidth, HorizontalCount, widthSpaceRatio);

					var sheight = srectActual.Height;
					var nheight = GetNewSize(sheight, VerticalCount, heightSpaceRatio);

					var center = RectHelper.GetCenter(srectActual);

					var slide = SlideHelper.GetViewSlide(window);

					// Returning here, before the undo entry, the unselect and the delete, leaves
					// the slide untouched.
					if (slide == null) return;

					UndoHelper.NewUndoEntry(Application);
					window.Selection.Unselect();

					var rect = new Rect();

					try
					{
						// Any exception in this block leaves rect at its default, which the loop
						// treats as having no crop to restore.
						isImageFill = shape.Fill.Type == Office.MsoFillType.msoFillPicture ||
									  shape.Fill.Type == Office.MsoFillType.msoFillPatterned;

						if (isImageFill)
							rect = PictureHelper.GetCropPictureRect(shape);
					}
					catch (Exception)
					{ }

					var shapes = InvokeHelper.InvokeGetProperty<PowerPoint::Shapes>(slide, nameof(PowerPoint::Shapes), true);
					var shapeCount = HorizontalCount * VerticalCount;

					using (var manager = new ClipboardShapeManager())
					{
						// The original is copied once and then deleted, and every cell pastes its
						// own copy from that one clipboard entry.
						manager.Copy(shape);
						shape.Delete();

						for (var y = 0; y < VerticalCount; y++)
						{
							for (var x = 0; x < HorizontalCount; x++)
							{
								if (controller.IsCanceled)
									break;

								// Each step moves by one piece plus its gap. With a width of 300,
								// 3 columns and a ratio of 0.1, pieces start at 0, 103.125 and
								// 206.25, and the last one ends at 300.
								var dx = x * nwidth * (1 + widthSpaceRatio);
								var dy = y * nheight * (1 + heightSpaceRatio);

								var left = srectActual.Left + dx;
								var top = srectActual.Top + dy;

								// The count is taken before the paste so that the result can be
								// detected after the merge.
								var prevCount = shapes.Count;

								var container = manager.Paste(shapes)[1];
								PositionHelper.RestoreRect(container, srectTrue);
								// Intersecting this cell-sized rectangle with the pasted copy
								// keeps only the part of the copy that lies inside the cell.
								var newShape = shapes.AddShape(Office::MsoAutoShapeType.msoShapeRectangle, (float)left, (float)top, (float)nwidth, (float)nheight);

								MergeShapesHelper.TryMergesShape(shapes.Range(new string[] { container.Name, newShape.Name }),
									Office::MsoMergeCmd.msoMergeIntersect, container);

								var currCount = shapes.Count;

								// The last shape in the collection is taken as the piece only when
								// the count grew; otherwise the cell is skipped.
								if (currCount > prevCount)
								{
									var currentShape = shapes[currCount];

									if (isImageFill)
									{
										var rectCenter = RectHelper.GetCenter(PositionHelper.GetRect(currentShape));

										if (rect != default(Rect))
										{
											// The original crop rect is shifted by the distance
											// from this piece's centre to the original's centre.
											var targetRect = new Rect(rect.Left + (center.X - rectCenter.X),
												rect.Top + (center.Y - rectCenter.Y),
												rect.Width, rect.Height
											);
											PictureHelper.RestoreCropPictureRect(currentShape, targetRect);
										}
									}

									// Passing msoFalse adds the piece to the selection instead of
									// replacing it, so every piece made ends up selected.
									currentShape.Select(Office::MsoTriState.msoFalse);
								}

								// Progress counts finished cells row by row; on a 3 by 3 grid, the
								// cell at y=1, x=0 reports 4/9.
								controller.SetProgress((HorizontalCount * y + x + 1.0) / shapeCount);

								// 让出线程资源，更新
								await Task.Delay(1);
							}

							// The inner break only leaves the row, so this check stops the outer
							// loop. Pieces already made stay on the slide.
							if (controller.IsCanceled)
								break;
						}

						// When more than one piece is selected the range count is not 1, so
						// SelectedShape becomes null.
						UpdateSelectionShape(window.Selection);

					}

					DocumentWindowHelper.TryActiveWindow(Application);
				}, "fail to crop shape");

			_isImageFilling = false;
		}

		/// <summary>
		/// Solves count pieces plus (count - 1) gaps of spaceRatio pieces each: 300 / (3 + 2 * 0.1)
		/// = 93.75.
		/// </summary>
		private static double GetNewSize(double size, int count, double spaceRatio)
		{
			return size / (count + (count - 1) * spaceRatio);
		}

		private void PresenterButtonBox_GotMouseCapture(object sender, EventArgs e)
		{
			_isHovering = true;
		}

		private void PresenterButtonBox_LostMouseCapture(object sender, EventArgs e)
		{
			_isHovering = false;
		}

		private void UpdateSelectionShapeRange(PowerPoint.Selection sel)
		{
			// Selection changes are ignored while either flag is set.
			if (_isHovering || _isImageFilling) return;

			UpdateSelectionShape(sel);
		}

		private void UpdateSelectionShape(PowerPoint.Selection sel)
		{
			var range = ShapeRangeHelper.GetSelectedShapeRange(sel, false);

			// A missing selection, or one with more than one shape, falls through and clears
			// SelectedShape, as does any shape type not listed.
			if (range != null && range.Count == 1)
			{
				var shape = range[1];
				var sType = shape.Type;

				switch (sType)
				{
					case Office.MsoShapeType.msoAutoShape:
					case Office.MsoShapeType.msoFreeform:
					case Office.MsoShapeType.msoPicture:
					case Office.MsoShapeType.msoLinkedPicture:
						SelectedShape = shape;
						return;
				}
			}

			SelectedShape = null;
		}
	}
}
