/*
 * Drives a dialog that turns one selected pie, oval or arc shape on the active slide into Count
 * new shapes spaced by Space, optionally measured from the centre. While open, it listens to
 * PowerPoint's window selection changes, and only a single shape of those three types becomes
 * SelectedShape, which shows the editor. Applying runs ApplyCrop inside a busy-indicator dialog:
 * the factory picks a crop method for the shape, guides are set, each shape is made by index, and
 * the source is deleted. The flags _isOs and _isEf make selection events be ignored while either
 * is set.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Plugins.CircularCrop.Models;
using garriTra.Themes.Core.Controls.DialogWindows;
using garriTra.Themes.Extensions.Helpers;
using garriTra.Themes.Extensions.Models;
using Microsoft.Office.Interop.PowerPoint;
using MvvmCross.Commands;
using Vanara.Extensions.Reflection;
namespace garriTra.Plugins.CircularCrop.ViewModels
{
	public class CircularCropViewModel : MetroFuncDialogModel
	{
		private readonly CircularCropFactory _circularCropFactory;

		private IMvxCommand _applyCommand;

		/// <summary>
		/// Number of shapes to make; starts at 3, with the range 1 to 100 in steps of 1.
		/// </summary>
		private int _count;

		/// <summary>
		/// Set by OnDocWindowEditStart and cleared by OnDocWindowEditEnd; while true, selection
		/// changes are ignored.
		/// </summary>
		private bool _isEf;

		/// <summary>
		/// True only while OnApplyCommandAsync runs, so the unselecting and deleting done by
		/// ApplyCrop do not re-enter the selection handler.
		/// </summary>
		private bool _isOs;

		private bool _isFromCenter;

		private Shape _selectedShape;

		/// <summary>
		/// Spacing passed to the crop method; starts at 100, with the range 0 to 500 in steps of
		/// 0.1.
		/// </summary>
		private double _space;

		private Window _window;

		private readonly int _countMaximum;

		private readonly int _countMinimum;

		private readonly int _countInterval;

		private readonly string _countStringFormat;

		private readonly int _spaceMaximum;

		private readonly int _spaceMinimum;

		private readonly double _spaceInterval;

		private readonly string _spaceStringFormat;

		public Shape SelectedShape
		{
			get
			{
				return _selectedShape;
			}
			set
			{
				// SetProperty returns true only when the value really changed; IsEditorVisible
				// derives from this property, so it is raised too.
				if (SetProperty(ref _selectedShape, value, "SelectedShape"))
				{
					RaisePropertyChanged("IsEditorVisible");
				}
			}
		}

		public int CountMaximum => _countMaximum;

		public int CountMinimum => _countMinimum;

		public int CountInterval => _countInterval;

		public string CountStringFormat => _countStringFormat;

		public bool IsEditorVisible => SelectedShape != null;

		public int Count
		{
			get
			{
				return _count;
			}
			set
			{
				SetProperty(ref _count, value, "Count");
			}
		}

		public int SpaceMaximum => _spaceMaximum;

		public int SpaceMinimum => _spaceMinimum;

		public double SpaceInterval => _spaceInterval;

		public string SpaceStringFormat => _spaceStringFormat;

		public double Space
		{
			get
			{
				return _space;
			}
			set
			{
				SetProperty(ref _space, value, "Space");
			}
		}

		public bool IsFromCenter
		{
			get
			{
				return _isFromCenter;
			}
			set
			{
				SetProperty(ref _isFromCenter, value, "IsFromCenter");
			}
		}

		/// <summary>
		/// Created once, on first read.
		/// </summary>
		public IMvxCommand ApplyCommand => _applyCommand ?? (_applyCommand = new MvxAsyncCommand(OnApplyCommandAsync));

		public CircularCropViewModel()
		{
			_countMaximum = 100;
			_countMinimum = 1;
			_countInterval = 1;
			_countStringFormat = "0";
			_spaceMaximum = 500;
			_spaceMinimum = 0;
			_spaceInterval = 0.1;
			_spaceStringFormat = "0.#";
			_circularCropFactory = new CircularCropFactory();
			_count = 3;
			_space = 100.0;
		}

		public override async Task InitializeViewModel()
		{
			await base.InitializeViewModel();
			// Follows PowerPoint's selection while the window is open, starting from the current one.
			if (Application != null)
			{
				Application.WindowSelectionChange += OnDocWindowSelectionChanged;
			}
			if (ActiveWindow != null)
			{
				OnDocWindowSelectionChanged(ActiveWindow.Selection);
			}
		}

		public override async Task FinalizeViewModel()
		{
			if (Application != null)
			{
				Application.WindowSelectionChange -= OnDocWindowSelectionChanged;
			}
			await base.FinalizeViewModel();
		}

		private void OnAppSelectionChanged(Selection selection)
		{
			ShapeRange shapeRange = selection?.ShapeRange;
			// Exactly one shape must be selected; ShapeRange is 1-based, so index 1 is that shape.
			if (shapeRange != null && shapeRange.Count == 1)
			{
				Shape shape = shapeRange[1];
				Microsoft.Office.Core.MsoAutoShapeType autoShapeType = shape.AutoShapeType;
				// Any other shape type, or any other selection count, falls through and clears
				// SelectedShape.
				if (autoShapeType == Microsoft.Office.Core.MsoAutoShapeType.msoShapePie || autoShapeType == Microsoft.Office.Core.MsoAutoShapeType.msoShapeOval || autoShapeType == Microsoft.Office.Core.MsoAutoShapeType.msoShapeArc)
				{
					SelectedShape = shape;
					return;
				}
			}
			SelectedShape = null;
		}

		private void OnDocWindowSelectionChanged(Selection selection)
		{
			if (!_isOs && !_isEf)
			{
				OnAppSelectionChanged(selection);
			}
		}

		private async Task OnApplyCommandAsync()
		{
			_isOs = true;
			await this.Try(ApplyCrop, "");
			_isOs = false;
		}

		private void OnDocWindowEditStart(object sender, EventArgs e)
		{
			_isEf = true;
		}

		private void OnDocWindowEditEnd(object sender, EventArgs e)
		{
			_isEf = false;
		}

		private Task ApplyCrop(BusyIndicatorDialogController controller)
		{
			controller.SetTitle("");
			controller.SetMessage("");
			// With no slide in the view, nothing is done, and screen updating is never disabled.
			object slide = ActiveWindow?.View.Slide;
			if (slide == null)
			{
				return Task.CompletedTask;
			}
			Application?.DisableScreenUpdating();
			// The slide is held as object, so its Shapes collection is read by property name.
			Shapes propertyValue = slide.GetPropertyValue<Shapes>("Shapes");
			Shape shape = SelectedShape;
			// Read before any new shape is made and passed to each call.
			float rotation = shape.Rotation;
			CircularCropBase circularCropBase = _circularCropFactory.CreateCircularCropMethod(shape);
			circularCropBase.SpecifyGuideByCount(shape, Count, Space, IsFromCenter);
			ActiveWindow?.Selection.Unselect();
			for (int i = 0; i < Count; i++)
			{
				Shape shapeCircle = circularCropBase.GetShapeCircle(propertyValue, i, Space, rotation);
				// Forced into double division: with Count 4 the progress goes 0.25, 0.5, 0.75,
				// 1.0.
				controller.SetProgress((i + 1d) / Count);
				if (shapeCircle != null)
				{
					// A null ring is skipped, so fewer than Count rings may be made; each
					// made ring is shown.
					shapeCircle.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;
				}
			}
			shape.Delete();
			// The source is gone: the editor follows the selection left, while _isOs still keeps
			// the selection events out.
			OnAppSelectionChanged(ActiveWindow?.Selection);
			Application?.EnableScreenUpdating();
			return Task.CompletedTask;
		}
	}
}
