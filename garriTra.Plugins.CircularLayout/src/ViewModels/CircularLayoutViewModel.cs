/*
 * Arranges PowerPoint shapes around a circle centred on one selected source shape, backing a Metro
 * dialog. UpdateSelectedShapes takes the first selected shape as the source. It either treats the
 * remaining shapes as the ones to move or, for a single selection, switches to copy mode, where
 * copies are pasted from the clipboard. ActiveCommand caches the source's size and centre, which
 * AddShapes, SetClipboardData and MakeCircularLayout later read. A changed Count, and the Apply
 * command, first bring the number of controlled shapes to the target and then recompute every
 * shape's position, size and rotation.
 */
using GalaSoft.MvvmLight.Command;
using garriTra.Controls.Helpers;
using garriTra.Controls.Helpers.DialogCoordinatorHelper;
using garriTra.Controls.Models;
using garriTra.Helpers;
using garriTra.Helpers.ApplicationHelper;
using garriTra.Helpers.ClipboardHelper;
using garriTra.Helpers.ComHelper;
using garriTra.Helpers.SelectionHelper;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using garriTra.Models.Plugin;
using garriTra.Plugins.CircularLayout.Models;
using garriTra.Plugins.CircularLayout.Properties;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using Clipboard = System.Windows.Forms.Clipboard;

namespace garriTra.Plugins.CircularLayout.ViewModels
{
    /// <summary>
    /// The bindable properties below are written through Set, which raises a change notification
    /// only when the new value differs from the old one.
    /// </summary>
    public class CircularLayoutViewModel: MetroFuncDialogModel
    {
        // 正在设置状态
        private bool _busy = false;

        // 复制或移动的源、指向形状
        private System.Windows.Forms.IDataObject _shapeDataObject;

        // 复制或移动的源、指向形状的宽度
        private double _sourceWidth;

        // 复制或移动的源、指向形状的高度
        private double _sourceHeight;

        // 复制或移动的源、指向形状的中心点 X 坐标
        private double _sourceCenterX;

        // 复制或移动的源、指向形状的中心点 Y 坐标
        private double _sourceCenterY;

        private RelayCommand _activeCommand;
        private RelayCommand<MetroWindow> _applyCommand;
        private RelayCommand _deactiveCommand;
        private CircularDirection _circularDirection;
        private CircularRotation _circularRotation;
        private int _count;
        private int _countMaximum;
        private int _countMinimum;
        private double _fixedValue;
        private bool _isAddAutoRotation;
        private bool _isAutoSize;
        private bool _isCopyMoveEnabled;
        private bool _isCountVisible;
        private bool _isFixedValueEnabled;
        private bool _isHelpVisible;
        private bool _isShapeOverlapAllowed;
        private NewShapeMode _newShapeMode;
        private double _radius;
        private Shape _selectedShape;
        private object _selectedSlide;
        private List<Shape> _shapes;
        private double _startAngle;
        private double _totalAngle;
        /// <summary>
        /// Starting in ShapePercent means the default Radius of 100 equals one source-shape width.
        /// </summary>
        private Unit _unit = Unit.ShapePercent;

        public CircularLayoutViewModel(
            IDialogCoordinator dialogCoordinator,
            IPluginHost host,
            IMetroDialogModel viewModel) 
            : base(dialogCoordinator, host, viewModel)
        {
            #region 初始化属性
            // Defaults are a fixed compensation of 36 degrees, a full 360-degree sweep and a
            // radius of 100 in the current unit. The help text stays visible until something is
            // selected.
            Header = Resources.RibbonButtonCircularLayout_Label;
            ViewType = typeof(Views.CircularLayoutView);
            _fixedValue = 36;
            _totalAngle = 360;
            _radius = 100;
            _isHelpVisible = true;
            // Starts empty rather than null, because UpdateSelectedShapes and the layout methods
            // call Clear, Count and the indexer on it directly.
            _shapes = new List<Shape>();
            #endregion
        }

        #region 绑定属性

        #region 取值范围
        /// <summary>
        /// Rewritten by UpdateSelectedShapes: 0 to 100 when one shape is selected, and 1 to the
        /// number of selected shapes when there are several.
        /// </summary>
        public int CountMinimum
        {
            get { return _countMinimum; }
            set { Set(() => CountMinimum, ref _countMinimum, value); }
        }

        public int CountMaximum
        {
            get { return _countMaximum; }
            set { Set(() => CountMaximum, ref _countMaximum, value); }
        }

        /// <summary>
        /// Fixed step, bounds and format strings for the count, radius and angle inputs. None of
        /// them changes, so no notification is ever raised for them.
        /// </summary>
        public int CountInterval
        { get { return 1; } }

        public string CountStringFormat
        { get { return Resources.CircularLayoutView_CountStringFormat; } }

        public double RadiusMinimum
        { get { return 0; } }

        public double RadiusMaximum
        { get { return 500; } }

        public string AngelStringFormat
        { get { return Resources.CircularLayoutView_AngelStringFormat; } }

        public double AngleMinimum
        { get { return 0; } }

        public double AngleMaximum
        { get { return 360; } }

        public double AngelInterval
        { get { return 0.1; } }
        #endregion

        #region GroupBox1
        /// <summary>
        /// True once any shape is selected; UpdateSelectedShapes sets it back to false when the
        /// selection is empty.
        /// </summary>
        public bool IsCopyMoveEnabled
        {
            get { return _isCopyMoveEnabled; }
            set { Set(() => IsCopyMoveEnabled, ref _isCopyMoveEnabled, value); }
        }
        #endregion

        #region GroupBox2
        public bool IsHelpVisible
        {
            get { return _isHelpVisible; }
            set { Set(() => IsHelpVisible, ref _isHelpVisible, value); }
        }

        public bool IsCountVisible
        {
            get { return _isCountVisible; }
            set { Set(() => IsCountVisible, ref _isCountVisible, value); }
        }

        /// <summary>
        /// Target number of controlled shapes. UpdateControlledShapesCount pastes or deletes copies
        /// to match it, and MakeCircularLayout divides TotalAngle by it.
        /// </summary>
        public int Count
        {
            get { return _count; }
            set { Set(() => Count, ref _count, value); }
        }
        #endregion

        #region GroupBox3
        /// <summary>
        /// In degrees. MakeCircularLayout places the first shape at this angle, and in NoRotate
        /// mode it also becomes the rotation of every shape.
        /// </summary>
        public double StartAngle
        {
            get { return _startAngle; }
            set { Set(() => StartAngle, ref _startAngle, value); }
        }

        /// <summary>
        /// The sweep shared by the shapes is divided by Count, or by Count-1 when overlap is
        /// allowed. With 360 and 4 shapes the step is 90 or 120 degrees.
        /// </summary>
        public double TotalAngle
        {
            get { return _totalAngle; }
            set
            { Set(() => TotalAngle, ref _totalAngle, value); }
        }

        /// <summary>
        /// When true and Count is above 1, the first and last shapes sit at both ends of the sweep,
        /// which for 360 degrees is the same spot.
        /// </summary>
        public bool IsShapeOverlapAllowed
        {
            get { return _isShapeOverlapAllowed; }
            set
            { Set(() => IsShapeOverlapAllowed, ref _isShapeOverlapAllowed, value); }
        }

        /// <summary>
        /// Converted from Unit to points by CalcCircularRadius before it is used.
        /// </summary>
        public double Radius
        {
            get { return _radius; }
            set { Set(() => Radius, ref _radius, value); }
        }

        public Type UnitType { get { return typeof(Unit); } }

        public Unit Unit
        {
            get { return _unit; }
            set { Set(() => Unit, ref _unit, value); }
        }

        public double FixedValue
        {
            get { return _fixedValue; }
            set { Set(() => FixedValue, ref _fixedValue, value); }
        }
        #endregion

        #region GroupBox4
        public Type CircularDirectionType
        { get { return typeof(CircularDirection); } }

        public CircularDirection CircularDirection
        {
            get { return _circularDirection; }
            set
            { Set(() => CircularDirection, ref _circularDirection, value); }
        }

        public Type CircularRotationType
        { get { return typeof(CircularRotation); } }

        public CircularRotation CircularRotation
        {
            get { return _circularRotation; }
            set
            {
                // Set returns false for an unchanged value, so the dependent flag and its
                // notification are skipped in that case.
                if (!Set(() => CircularRotation, ref _circularRotation, value))
                {
                    return;
                }

                // 手动设置“固定补偿值”的是否可用，这样在绑定时不被覆盖
                _isFixedValueEnabled = CircularRotation == CircularRotation.ZeroDegree;
                // Raised by hand because the field was written directly. FixedValue is read only
                // in the ZeroDegree branch of MakeCircularLayout, which is why this flag follows
                // that mode.
                RaisePropertyChanged(() => IsFixedValueEnabled);
            }
        }

        public bool IsFixedValueEnabled 
        { 
            get { return _isFixedValueEnabled; }
            set { Set(() => IsFixedValueEnabled, ref _isFixedValueEnabled, value); }
        }

        /// <summary>
        /// Read only in ZeroDegree mode, where it adds the automatic angle-minus-90 rotation on top
        /// of FixedValue.
        /// </summary>
        public bool IsAddAutoRotation
        {
            get { return _isAddAutoRotation; }
            set { Set(() => IsAddAutoRotation, ref _isAddAutoRotation, value); }
        }

        /// <summary>
        /// When set and Count is above 1, each shape is sized so its width equals the chord between
        /// neighbouring positions, keeping the source's aspect ratio.
        /// </summary>
        public bool IsAutoSize
        {
            get { return _isAutoSize; }
            set { Set(() => IsAutoSize, ref _isAutoSize, value); }
        }
        #endregion

        #region 可用点源、可用点源选择、新增点源模式
        /// <summary>
        /// Holds shapeRange.Parent as a plain object and is read through helpers in AddShapes and
        /// CalcCircularRadius.
        /// </summary>
        public object SelectedSlide
        {
            get { return _selectedSlide; }
            set { Set(() => SelectedSlide, ref _selectedSlide, value); }
        }

        /// <summary>
        /// Controlled shapes, not including the source. Removing one from the slide also releases
        /// its COM reference.
        /// </summary>
        public List<Shape> Shapes
        {
            get { return _shapes; }
            set { Set(() => Shapes, ref _shapes, value); }
        }

        /// <summary>
        /// The first selected shape. Its centre is the circle's centre, and its size is the default
        /// size for the placed shapes.
        /// </summary>
        public Shape SelectedShape
        {
            get { return _selectedShape; }
            set 
            { Set(() => SelectedShape, ref _selectedShape, value); }
        }

        /// <summary>
        /// Copy for a single selection, Move for several and None for none; AddShapes acts only in
        /// Copy.
        /// </summary>
        public NewShapeMode NewShapeMode
        {
            get { return _newShapeMode; }
            set
            { Set(() => NewShapeMode, ref _newShapeMode, value); }
        }
        #endregion
        #endregion

        #region 绑定命令
        public RelayCommand<MetroWindow> ApplyCommand
        {
            get
            {
                // Created once on first use. Apply first brings the copies to Count, then arranges
                // them, and closes the window only after both awaits finish; the window argument
                // must not be null.
                return _applyCommand ?? (_applyCommand = new RelayCommand<MetroWindow>(
                    async (e) =>
                    {
                        await ConfirmCopyCountAsync();
                        await ConfirmArrangeAsync();
                        e.Close();
                    }));
            }
        }

        public RelayCommand ActiveCommand
        {
            get
            {
                return _activeCommand ?? (_activeCommand = new RelayCommand(
                    () =>
                    {
                        // While _busy is set, Selection_OnPresentationSelectionChanged ignores
                        // selection events, so changes during that time do not rebuild the source
                        // and the controlled list.
                        _busy = true;
                        var app = Application;
                        if (app != null)
                        {
                            // Opened before any shapes are edited, and skipped when no application
                            // is available.
                            UndoHelper.NewUndoEntry(app);
                        }

                        // In copy mode the source's clipboard data object is captured now and kept
                        // in _shapeDataObject for later use by SetClipboardData.
                        if (NewShapeMode == NewShapeMode.Copy && SelectedShape != null)
                        {
                            // 占用剪切板
                            _shapeDataObject = ClipboardShapeHelper.GetClipboardDataObject(SelectedShape);
                        }

                        // 获取指向形状的中心点
                        GetSourceCenterPoint();
                    }));
            }
        }

        public RelayCommand DeactiveCommand
        {
            get
            {
                return _deactiveCommand ?? (_deactiveCommand = new RelayCommand(
                    () =>
                    {
                        // Only turns selection tracking back on; no other state is reset.
                        _busy = false;
                    }));
            }
        }
        #endregion

        #region 方法
        /// <summary>
        /// async void because it has the shape of an event handler. A Count change reconciles the
        /// copies before arranging, since the layout walks Shapes; other settings only rearrange
        /// the existing shapes. A new SelectedShape refreshes the cached centre and size.
        /// </summary>
        async private void ViewModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Count):
                    await ConfirmCopyCountAsync();
                    await ConfirmArrangeAsync();
                    break;
                case nameof(Radius):
                case nameof(FixedValue):
                case nameof(StartAngle):
                case nameof(TotalAngle):
                case nameof(Unit):
                case nameof(CircularDirection):
                case nameof(CircularRotation):
                case nameof(IsAddAutoRotation):
                case nameof(IsAutoSize):
                case nameof(IsShapeOverlapAllowed):
                    await ConfirmArrangeAsync();
                    break;
                case nameof(SelectedShape):
                    GetSourceCenterPoint();
                    break;
            }
        }

        private void Selection_OnPresentationSelectionChanged(Selection selection)
        {
            // Returns early between ActiveCommand and DeactiveCommand.
            if (_busy) return;

            UpdateSelectedShapes(selection);
        }

        /// <summary>
        /// 处理状态和点源形状
        /// </summary>
        private void UpdateSelectedShapes(Selection selection)
        {
            // A null or empty range resets the dialog to its no-selection state.
            var shapeRange = ShapeRangeHelper.GetSelectedShapeRange(selection, false);
            if (shapeRange == null || shapeRange.Count == 0)
            {
                IsCopyMoveEnabled = false;
                IsHelpVisible = true;
                NewShapeMode = NewShapeMode.None;

                // 取消选择点源
                if (SelectedShape != null)
                {
                    // The COM reference is released before the property is cleared, so the old
                    // source is not touched afterwards.
                    Marshal.ReleaseComObject(SelectedShape);
                    SelectedShape = null;
                }
                // 清空被控制形状列表
                Shapes.Clear();
                return;
            }

            // PowerPoint ranges are 1-based, so index 1 below is the first selected shape.
            var shapeCount = shapeRange.Count;
            IsCopyMoveEnabled = true;
            IsHelpVisible = false;
            SelectedSlide = shapeRange.Parent;
            // 选中第一个形状作为点源
            SelectedShape = shapeRange[1];

            // With one shape, copies are made from it and the count ranges from 0 to 100. With
            // several, the rest are moved: five selected gives four controlled shapes and a count
            // range of 1 to 5.
            if (shapeCount == 1)
            {
                NewShapeMode = NewShapeMode.Copy;
                // 清空被控制形状列表
                Shapes.Clear();

                // 修改取值范围
                CountMinimum = 0;
                CountMaximum = 100;
            }
            else
            {
                // The range is enumerated through the non-generic IEnumerable and cast to Shape;
                // Skip(1) leaves the source out of the list.
                NewShapeMode = NewShapeMode.Move;

                // 将去除第一个形状的余下的所有形状生成被控制形状列表
                Shapes = ((IEnumerable)shapeRange).Cast<Shape>().Skip(1).ToList();

                // 修改取值范围
                CountMinimum = 1;
                CountMaximum = shapeCount;
            }
        }
        #endregion

        #region 辅助方法
        /// <summary>
        /// 获取指向形状的中心点
        /// </summary>
        private void GetSourceCenterPoint()
        {
            // Without a source, the previously cached values stay. The centre is Left or Top plus
            // half the size: Left 100 and Width 50 give X 125.
            if (SelectedShape == null) return;

            _sourceWidth = SelectedShape.Width;
            _sourceHeight = SelectedShape.Height;
            _sourceCenterX = SelectedShape.Left + _sourceWidth / 2;
            _sourceCenterY = SelectedShape.Top + _sourceHeight / 2;
        }

        /// <summary>
        /// 按自定义的个数新增形状
        /// </summary>
        private async Task ConfirmCopyCountAsync()
        {
            // Hands AddShapes to the dialog helper with an empty message and an affirmative-only
            // style, and awaits it.
            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                DialogCoordinator, ThisViewModel, AddShapes, "",
                MessageDialogStyle.Affirmative, null);
        }

        /// <summary>
        /// 环绕排列被控制形状
        /// </summary>
        private async Task ConfirmArrangeAsync()
        {
            // Without a source there is no centre, so nothing is arranged.
            if (SelectedShape == null) return;

            await DialogCoordinatorMessageHelper.ShowSimpleMessageAsync(
                DialogCoordinator, ThisViewModel, MakeCircularLayout, "",
                MessageDialogStyle.Affirmative, null);
        }

        /// <summary>
        /// 新增形状
        /// </summary>
        private void AddShapes()
        {
            // Only copy mode creates shapes; in move mode the selected shapes are used as they
            // are.
            if (NewShapeMode != NewShapeMode.Copy) return;

            // SetClipboardData runs before UpdateControlledShapesCount because the Paste calls
            // there take their content from the clipboard.
            var shapes = InvokeHelper.InvokeGetProperty<Shapes>(SelectedSlide, "", true);
            SetClipboardData(shapes);
            UpdateControlledShapesCount(shapes);
        }

        /// <summary>
        /// 计算环绕半径
        /// </summary>
        /// <param name="shape">当前形状</param>
        /// <param name="unit">环绕半径的单位</param>
        /// <param name="radius">环绕半径</param>
        private double CalcCircularRadius(Shape shape, Unit unit, double radius)
        {
            // Returns points. Radius 50 in ShapePercent with a 200-point-wide source gives 100
            // points, and SlidePercent uses the slide width the same way. Any other unit leaves 0.
            double r = 0;
            switch (unit)
            {
                case Unit.Millimetre:
                    r = UnitConverter.MillimetreToPoint(radius);
                    break;
                case Unit.Point:
                    r = radius;
                    break;
                case Unit.ShapePercent:
                    r = radius * shape.Width / 100;
                    break;
                case Unit.SlidePercent:
                    var slideSize = SlideSizeHelper.GetSlideSize(SelectedSlide);
                    r = radius * slideSize.Width / 100;
                    break;
            }
            return r;
        }

        /// <summary>
        /// 批量删除当前被控制形状
        /// </summary>
        private void DeleteAllControlledShapes()
        {
            // Walks backwards so that removing items does not shift the ones not yet visited. Each
            // shape is deleted from the slide and its COM reference released.
            for (var i = Shapes.Count - 1; i >= 0; i--)
            {
                var shape = Shapes[i];
                shape.Delete();
                Marshal.ReleaseComObject(shape);
                Shapes.Remove(shape);
            }
        }

        /// <summary>
        /// 统一被控制形状个数为自定义的个数
        /// </summary>
        private void UpdateControlledShapesCount(Shapes shapes)
        {
            // 按需修改数量
            var shapesCount = Shapes.Count;
            // Grows by pasting once per missing shape, taking [1] of the returned range, or
            // shrinks by deleting from the end. With 3 present, Count 5 pastes two, and Count 1
            // deletes the third and then the second.
            if (Count > shapesCount)
            {
                for (var i = shapesCount; i < Count; i++)
                {
                    var shape = shapes.Paste()[1];
                    Shapes.Add(shape);
                }
            }
            else if (Count < shapesCount)
            {
                for (var i = shapesCount; i > Count; i--)
                {
                    var shape = Shapes[i - 1];
                    shape.Delete();
                    Marshal.ReleaseComObject(shape);
                    Shapes.Remove(shape);
                }
            }
        }

        /// <summary>
        /// 设置剪切板
        /// </summary>
        private void SetClipboardData(Shapes shapes)
        {
            // Normally this only refreshes _shapeDataObject from the current source. If that
            // throws, the earlier data object is put back on the clipboard, pasted as a new source
            // and moved to the cached centre, so SelectedShape then refers to the pasted shape.
            try
            {
                // 取得当前 SelectedShape 在剪切板中的 DataObject
                _shapeDataObject = ClipboardShapeHelper.GetClipboardDataObject(SelectedShape);
            }
            catch (Exception)
            {
                Clipboard.Clear();

                // 设置剪切板
                Clipboard.SetDataObject(_shapeDataObject);

                // 粘贴剪切板内容并重新设置到 SelectedShape
                SelectedShape = shapes.Paste()[1];

                // 设置位置
                SelectedShape.Left = (float) (_sourceCenterX - _sourceWidth/2);
                SelectedShape.Top = (float) (_sourceCenterY - _sourceHeight/2);
            }
        }

        /// <summary>
        /// 按设置环绕排列被控制形状
        /// </summary>
        private void MakeCircularLayout()
        {
            // Angles are in degrees throughout and converted to radians as angle/180·pi.
            var pi = 4 * Math.Atan(1);
            var radius = CalcCircularRadius(SelectedShape, Unit, Radius);
            // TotalAngle 360 with Count 6 gives a 60-degree step, or 72 degrees when overlap is
            // allowed.
            var stepAngle = TotalAngle / Count;
            var width = _sourceWidth;
            var height = _sourceHeight;

            if (Count > 1)
            {
                if (IsShapeOverlapAllowed)
                {
                    stepAngle = TotalAngle / (Count - 1);
                }

                if (IsAutoSize)
                {
                    // Chord width for one step: radius 100 and a 60-degree step give
                    // 2·100·sin(30°) = 100 points. The height keeps the source's ratio, or stays
                    // the same when the source width is 0.
                    width = 2 * radius * Math.Sin(stepAngle / 2 / 180 * pi);
                    height = _sourceWidth != 0 ? _sourceHeight * width / _sourceWidth : _sourceHeight;
                }
            }

            var shapesCount = Shapes.Count;
            for (var i = 1; i <= shapesCount; i++)
            {
                var shape = Shapes[i - 1];

                // 计算当前形状所在的角度
                double angle = 0;
                // Clockwise adds the step for each shape and counter-clockwise subtracts it, so
                // shape i sits at StartAngle ± (i-1)·step.
                switch (CircularDirection)
                {
                    case CircularDirection.Clockwise:
                        angle = StartAngle + (i - 1) * stepAngle;
                        break;
                    case CircularDirection.CounterClockwise:
                        angle = StartAngle - (i - 1) * stepAngle;
                        break;
                }

                // 设置位置大小
                shape.Width = (float) width;
                shape.Height = (float) height;
                // Cos and sin are subtracted from the centre, so angle 0 lies left of the source
                // and 90 above it, since slide Y grows downwards. A centre of (300,200) with
                // radius 100, angle 0 and width 50 gives Left 175.
                shape.Left = (float) (_sourceCenterX - Math.Cos(angle / 180 * pi) * radius - shape.Width / 2f);
                shape.Top = (float) (_sourceCenterY - Math.Sin(angle / 180 * pi) * radius - shape.Height / 2f);

                // 设置旋转角度
                double rotation = 0;
                // NoRotate gives every shape StartAngle, and AutoRotate turns each by angle minus
                // 90, so a shape at 90 degrees stays at 0. ZeroDegree uses FixedValue, optionally
                // added to the automatic value.
                switch (CircularRotation)
                {
                    case CircularRotation.NoRotate:
                        rotation = StartAngle;
                        break;
                    case CircularRotation.AutoRotate:
                        rotation = angle - 90;
                        break;
                    case CircularRotation.ZeroDegree:
                        if (IsAddAutoRotation)
                        {
                            rotation = angle - 90 + FixedValue;
                        }
                        else
                        {
                            rotation = FixedValue;
                        }
                        break;
                }
                shape.Rotation = (float) rotation;
            }
        }
        #endregion
    }
}
