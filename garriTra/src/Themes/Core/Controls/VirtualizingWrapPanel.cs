/*
 * Lays out equally sized item containers in wrapping lines, virtualizes them, and acts as the
 * scroll information source for an enclosing ScrollViewer or, when nested in a grouped list,
 * reports its sizes to the parent GroupItem. MeasureOverride turns the available size into a line
 * count and items per line through GetVisibleRange, stores extent, viewport and offset in
 * _lastViewportInfo, and works out which index range the viewport covers. CleanUpItems then
 * releases containers outside that range and Realize generates those inside it, and
 * ArrangeOverride places every entry of _realizedChildren at its grid cell, shifted by the
 * scrolled distance. Scroll commands only store a clamped offset and invalidate measure, so the
 * next layout pass realizes the new items. Keyboard navigation keeps the focused item's index in
 * _internalUpKeyRow and turns arrow, Home/End, Tab and page keys into index arithmetic on the same
 * grid, using the visible range recorded by the last measure.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using MahApps.Metro.Controls;

namespace garriTra.Themes.Core.Controls
{
    public class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo, IPanelKeyboardHelper
    {
        /// <summary>
        /// All four properties share OnPropertyChanged, which refreshes the cached _isHorizontal
        /// and _childrenSize and invalidates measure; ScrollStep is read directly by the line and
        /// wheel scroll methods each time they run.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty;
        public static readonly DependencyProperty OrientationProperty;
        public static readonly DependencyProperty ItemWidthProperty;
        public static readonly DependencyProperty ScrollStepProperty;

        /// Indexes of created elements and their assotiated indexes
        private readonly Dictionary<int, UIElement> _realizedChildren;
        /// First and last realized index and the size used for the last measure
        private readonly VisibleRange _visibleRange;
        /// Recycled containers that are kept collapsed
        private readonly HashSet<UIElement> _collapsedChildren;

        /// <summary>
        /// Backing values for the IScrollInfo flags CanHorizontallyScroll and CanVerticallyScroll,
        /// which the hosting ScrollViewer sets.
        /// </summary>
        private bool _horseScrollable;
        private bool _verticalScrollable;
        /// Index of last focused item
        private int _internalUpKeyRow;
        /// <summary>
        /// Cached Orientation == Horizontal: items fill a row left to right and rows stack
        /// downward, so the stacking (scrolling) axis is vertical; with vertical orientation
        /// columns stack to the right. OnPropertyChanged keeps it in sync.
        /// </summary>
        private bool _isHorizontal;
        /// Size of children item
        private Size _childrenSize;
        /// <summary>
        /// Offset, viewport and extent reported through IScrollInfo; in pixel scroll mode they are
        /// pixels, otherwise they count lines along the stacking axis and items across it. Offsets
        /// are written by SetVerticalOffset, SetHorizontalOffset and MeasureOverride, sizes only by
        /// MeasureOverride.
        /// </summary>
        private ScrollData _lastViewportInfo;
        /// <summary>
        /// Helper handed in through IPanelKeyboardHelper.PanelHelper and held for that property.
        /// </summary>
        private IPanelHelper _panelHelper;
        /// <summary>
        /// Set by the hosting ScrollViewer; when it is null, MeasureOverride looks for a parent
        /// GroupItem's hierarchical scroll info and takes its size from there.
        /// </summary>
        private ScrollViewer _scrollOwner;

        /// <summary>
        /// Registers the properties with defaults of 100 by 100 item cells, horizontal orientation
        /// and a scroll step of 10.
        /// </summary>
        static VirtualizingWrapPanel()
        {
            ItemHeightProperty = DependencyProperty.Register(nameof(ItemHeight), typeof(double), typeof(VirtualizingWrapPanel),
                new PropertyMetadata(100d, OnPropertyChanged));
            OrientationProperty = DependencyProperty.Register(nameof(Orientation), typeof(Orientation), typeof(VirtualizingWrapPanel),
                new PropertyMetadata(Orientation.Horizontal, OnPropertyChanged));
            ItemWidthProperty = DependencyProperty.Register(nameof(ItemWidth), typeof(double), typeof(VirtualizingWrapPanel),
                new PropertyMetadata(100d, OnPropertyChanged));
            ScrollStepProperty = DependencyProperty.Register(nameof(ScrollStep), typeof(double), typeof(VirtualizingWrapPanel),
                new PropertyMetadata(10d, OnPropertyChanged));
        }

        /// <summary>
        /// The cached orientation and child size are read from the property values here because
        /// change callbacks do not fire for defaults; _internalUpKeyRow starts at -1, meaning no
        /// item has focus yet.
        /// </summary>
        public VirtualizingWrapPanel()
        {
            _realizedChildren = new Dictionary<int, UIElement>();
            _collapsedChildren = new HashSet<UIElement>();
            _internalUpKeyRow = -1;
            _isHorizontal = Orientation == Orientation.Horizontal;
            _childrenSize = new Size(ItemWidth, ItemHeight);
            _visibleRange = new VisibleRange();
        }

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public double ScrollStep
        {
            get { return (double)GetValue(ScrollStepProperty); }
            set { SetValue(ScrollStepProperty, value); }
        }

        /// <summary>
        /// Generator bound to this panel, used for every index-to-container lookup in navigation
        /// and scrolling.
        /// </summary>
        private ItemContainerGenerator Generator => ItemContainerGenerator.GetItemContainerGeneratorForPanel(this);

        /// <summary>
        /// Item count as seen by the generator, or zero when InternalChildren is null.
        /// </summary>
        private int ItemsCount => InternalChildren == null ? 0 : Generator.Items.Count;

        /// <summary>
        /// In item scroll mode with horizontal orientation the vertical offset counts rows, so one
        /// line step moves exactly one row; in every other case ScrollStep is used, in pixels when
        /// scrolling by pixels.
        /// </summary>
        private double _scrollStepOffsetVertical
        {
            get
            {
                if (!_virtualizationEnabled && _isHorizontal)
                    return 1;

                return ScrollStep;
            }
        }

        /// <summary>
        /// Mirror of the vertical step: in item mode with vertical orientation the horizontal
        /// offset counts columns, so one line step is one column.
        /// </summary>
        private double _scrollStepOffsetHorizontal
        {
            get
            {
                if (!_virtualizationEnabled && !_isHorizontal)
                    return 1;

                return ScrollStep;
            }
        }

        /// True when the items owner scrolls by pixels instead of by items
        private bool _virtualizationEnabled
        {
            // The owner is looked up on every read, so a ScrollUnit change on the ItemsControl
            // takes effect at the next call; the panel's own value is used when it has no items
            // owner.
            get
            {
                DependencyObject parent = ItemsControl.GetItemsOwner(this);
                if (parent == null)
                    parent = this;
                return VirtualizingPanel.GetScrollUnit(parent) == ScrollUnit.Pixel;
            }
        }

        /// <summary>
        /// Lets the panel take part in hierarchical virtualization, which MeasureOverride uses when
        /// it sits inside a GroupItem.
        /// </summary>
        protected override bool CanHierarchicallyScrollAndVirtualizeCore => true;

        protected override bool HasLogicalOrientation => true;

        /// Берем ориентацию для нашей сетки WrapPanel для того что бы знать как ее крутить в MouseWheel...
        protected override Orientation LogicalOrientation => _isHorizontal ? Orientation.Vertical : Orientation.Horizontal;

        /// <summary>
        /// When true, CleanUpItems hands containers back to the generator for reuse and keeps them
        /// as collapsed children instead of removing them.
        /// </summary>
        private bool _VirtualizingRecycling => VirtualizingPanel.GetVirtualizationMode(ItemsControl.GetItemsOwner(this)) == VirtualizationMode.Recycling;

        #region IPanelKeyboardHelper

        IPanelHelper IPanelKeyboardHelper.PanelHelper
        {
            get { return _panelHelper; }
            set { _panelHelper = value; }
        }

        /// <summary>
        /// Computes the scroll offset that brings the item at index into view. GetVisibleRange
        /// fills its out values in the order line count, items per line, so startIndex receives the
        /// line count and rowsCount the items per line, which is the divisor for the cell position.
        /// The cell rectangle is moved from content to viewport coordinates before
        /// CalculateScrollOffset compares it with the render size.
        /// </summary>
        Point IPanelKeyboardHelper.GetOffsets(int index)
        {
            int startIndex, rowsCount;
            GetVisibleRange(_visibleRange.GetChildSize(), out startIndex, out rowsCount);

            var itemPos = GetRowColumnByIndexVh(index, rowsCount);
            double wrapBlockWidth = _childrenSize.Width;
            double wrapBlockHeight = _childrenSize.Height;
            Rect eltRect = new Rect(itemPos.Column * wrapBlockWidth, itemPos.Row * wrapBlockHeight, wrapBlockWidth, wrapBlockHeight);
            // Scrolled distance along the stacking axis. Example: horizontal, 100-high items, 5
            // per line, index 25 is row 5 at y 500; with 300 pixels scrolled the rectangle is
            // tested at y 200, matching where ArrangeWithOffset puts it.
            double scrollUnitSize = CalculateScrollUnitSize(rowsCount);

            // Same condition as in ArrangeWithOffset, so the computed position matches the
            // arranged one; nested in a group with pixel scrolling the rectangle stays in content
            // coordinates.
            if (ScrollOwner != null || !_virtualizationEnabled)
            {
                if (_isHorizontal)
                {
                    eltRect.Y = eltRect.Y - scrollUnitSize;
                }
                else
                {
                    eltRect.X = eltRect.X - scrollUnitSize;
                }
            }

            return CalculateScrollOffset(eltRect);
        }

        /// <summary>
        /// Returns the target index for a page up from fromIndex; the items-per-line out value is
        /// not needed here.
        /// </summary>
        int IPanelKeyboardHelper.GetPageUpIndex(int fromIndex)
        {
            int rowsCount;
            return this.GetPageIndex(FocusNavigationDirection.Up, fromIndex, out rowsCount);
        }

        int IPanelKeyboardHelper.GetPageDownIndex(int fromIndex)
        {
            int rowsCount;
            return this.GetPageIndex(FocusNavigationDirection.Down, fromIndex, out rowsCount);
        }

        /// <summary>
        /// Touch scrolling is given the current offsets unchanged, in the current scroll units.
        /// </summary>
        double IPanelKeyboardHelper.GetVerticalOffsetForTouch()
        {
            return VerticalOffset;
        }

        double IPanelKeyboardHelper.GetHorizontalOffsetForTouch()
        {
            return HorizontalOffset;
        }

        /// <summary>
        /// Each arrow helper returns the index delta rather than the target index; zero means the
        /// key does not move focus.
        /// </summary>
        int IPanelKeyboardHelper.GetDownKeyStep(int fromIndex)
        {
            return GetUpDownKeyStep(FocusNavigationDirection.Down, fromIndex);
        }

        int IPanelKeyboardHelper.GetUpKeyStep(int fromIndex)
        {
            return GetUpDownKeyStep(FocusNavigationDirection.Up, fromIndex);
        }

        int IPanelKeyboardHelper.GetRightKeyStep(int fromIndex)
        {
            return GetUpDownKeyStep(FocusNavigationDirection.Right, fromIndex);
        }

        int IPanelKeyboardHelper.GetLeftKeyStep(int fromIndex)
        {
            return GetUpDownKeyStep(FocusNavigationDirection.Left, fromIndex);
        }

        #endregion
        #region IScrollInfo

        /// <summary>
        /// A change of the flag re-measures so viewport and extent are recomputed; setting the same
        /// value does nothing.
        /// </summary>
        public bool CanHorizontallyScroll
        {
            get { return this._horseScrollable; }
            set
            {
                if (this._horseScrollable != value)
                {
                    this._horseScrollable = value;
                    this.InvalidateMeasure();
                }
            }
        }

        public bool CanVerticallyScroll
        {
            get { return this._verticalScrollable; }
            set
            {
                if (this._verticalScrollable != value)
                {
                    this._verticalScrollable = value;
                    this.InvalidateMeasure();
                }
            }
        }

        public ScrollViewer ScrollOwner
        {
            get => _scrollOwner;
            set
            {
                _scrollOwner = value;
            }
        }

        /// <summary>
        /// These six read straight from _lastViewportInfo, so they change only after
        /// SetVerticalOffset, SetHorizontalOffset or a measure pass.
        /// </summary>
        public double HorizontalOffset => _lastViewportInfo.Offset.X;

        public double VerticalOffset => _lastViewportInfo.Offset.Y;

        public double ViewportWidth => _lastViewportInfo.ViewportSize.Width;

        public double ViewportHeight => _lastViewportInfo.ViewportSize.Height;

        public double ExtentWidth => _lastViewportInfo.ExtentSize.Width;

        public double ExtentHeight => _lastViewportInfo.ExtentSize.Height;

        /// <summary>
        /// The step comes from _scrollStepOffsetVertical; SetVerticalOffset clamps the result into
        /// the scrollable range.
        /// </summary>
        public void LineDown()
        {
            this.SetVerticalOffset(VerticalOffset + _scrollStepOffsetVertical);
        }

        public void LineLeft()
        {
            this.SetHorizontalOffset(HorizontalOffset - _scrollStepOffsetHorizontal);
        }

        public void LineRight()
        {
            this.SetHorizontalOffset(HorizontalOffset + _scrollStepOffsetHorizontal);
        }

        public void LineUp()
        {
            this.SetVerticalOffset(VerticalOffset - _scrollStepOffsetVertical);
        }

        /// <summary>
        /// Scrolls the element's item container into view through ScrollElementIntoView and returns
        /// the rectangle untranslated.
        /// </summary>
        public Rect MakeVisible(Visual visual, Rect rectangle)
        {
            this.ScrollElementIntoView(visual as UIElement);
            return rectangle;
        }

        /// <summary>
        /// Wheel moves always use ScrollStep, so in item mode the step counts whole lines instead
        /// of pixels.
        /// </summary>
        public void MouseWheelDown()
        {
            this.SetVerticalOffset(VerticalOffset + ScrollStep);
        }

        public void MouseWheelLeft()
        {
            this.SetHorizontalOffset(HorizontalOffset - ScrollStep);
        }

        public void MouseWheelRight()
        {
            this.SetHorizontalOffset(HorizontalOffset + ScrollStep);
        }

        public void MouseWheelUp()
        {
            this.SetVerticalOffset(VerticalOffset - ScrollStep);
        }

        /// <summary>
        /// A page is the viewport length along the stacking axis from GetPageSize; PageLeft and
        /// PageRight use the same length, which equals the viewport width only with vertical
        /// orientation.
        /// </summary>
        public void PageUp()
        {
            var scrollStep = GetPageSize();
            SetVerticalOffset(VerticalOffset - scrollStep);
        }

        public void PageDown()
        {
            var scrollStep = GetPageSize();
            SetVerticalOffset(VerticalOffset + scrollStep);
        }

        public void PageLeft()
        {
            var scrollStep = GetPageSize();
            SetHorizontalOffset(HorizontalOffset - scrollStep);
        }

        public void PageRight()
        {
            var scrollStep = GetPageSize();
            SetHorizontalOffset(HorizontalOffset + scrollStep);
        }

        /// <summary>
        /// Clamps to ExtentHeight minus ViewportHeight first and to zero last, so a content shorter
        /// than the viewport always scrolls to 0. In item mode the offset is rounded to a whole
        /// line; for example extent 40 rows, viewport 6, request 37.4 gives 34. Only a real change
        /// notifies the ScrollViewer and re-measures, and the new items are realized in that
        /// measure pass.
        /// </summary>
        public void SetVerticalOffset(double offset)
        {
            var newOffsetY = Math.Min(offset, this.ExtentHeight - this.ViewportHeight);
            newOffsetY = Math.Max(0, newOffsetY);

            if (!this._virtualizationEnabled)
                newOffsetY = Math.Round(newOffsetY);

            if (_lastViewportInfo.Offset.Y != newOffsetY)
            {
                this._lastViewportInfo.Offset.Y = newOffsetY;
                this.InvalidateScrollInfoIfNeeded();
                this.InvalidateMeasure();
            }
        }

        /// <summary>
        /// Same clamping and rounding as SetVerticalOffset, along the horizontal axis.
        /// </summary>
        public void SetHorizontalOffset(double offset)
        {
            var newOffsetX = Math.Min(offset, this.ExtentWidth - this.ViewportWidth);
            newOffsetX = Math.Max(0, newOffsetX);

            if (!this._virtualizationEnabled)
                newOffsetX = Math.Round(newOffsetX);

            if (_lastViewportInfo.Offset.X != newOffsetX)
            {
                this._lastViewportInfo.Offset.X = newOffsetX;
                this.InvalidateScrollInfoIfNeeded();
                this.InvalidateMeasure();
            }
        }

        #endregion

        /// <summary>
        /// The grouping check runs once here; grouping turned on or a scroll unit changed later is
        /// not checked again by this method.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            ItemsControl parent = ItemsControl.GetItemsOwner(this);

            // Grouping is only supported when scrolling by pixels
            if (parent != null && parent.IsGrouping && !_virtualizationEnabled)
            {
                throw new NotSupportedException(
                    nameof(VirtualizingWrapPanel) +
                    " does not support horizontal scrolling."
                );
            }
        }

        /// <summary>
        /// Scrolls to the end of the list
        /// </summary>
        internal void ScrollToBottom()
        {
            // Infinity is clamped by SetVerticalOffset to ExtentHeight minus ViewportHeight, the
            // last scrollable position.
            this.SetVerticalOffset(double.PositiveInfinity);
        }

        /// <summary>
        /// Scrolls to the start of the list
        /// </summary>
        internal void ScrollToTop()
        {
            this.SetVerticalOffset(0);
        }

        /// <summary>
        /// Brings the item with the given index into view
        /// </summary>
        /// <param name="index">The child element index</param>
        protected override void BringIndexIntoView(int index)
        {
            // Indexes past the last item are ignored.
            if (index >= ItemsCount)
                return;

            int visibleRowsCount, visibleColumnsCount;
            // The out values arrive as line count then items per line, so visibleColumnsCount
            // holds the items per line that GetRowColumnByIndexVh divides by.
            GetVisibleRange(_visibleRange.GetChildSize(), out visibleRowsCount, out visibleColumnsCount);
            var itemPos = GetRowColumnByIndexVh(index, visibleColumnsCount);

            BringRowColumnIntoView(index, itemPos);
        }

        /// <summary>
        /// Keeps children and cached state in step with the item collection; the containers for the
        /// new state are produced by the next measure pass.
        /// </summary>
        protected override void OnItemsChanged(object sender, ItemsChangedEventArgs args)
        {
            int removeIndex;

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    // Later items shift down after a removal, so the index map is cleared instead
                    // of adjusted; the next measure refills it through Realize.
                    removeIndex = args.Position.Index;
                    if (args.ItemUICount > 0 && removeIndex >= 0 && removeIndex < InternalChildren.Count)
                    {
                        base.RemoveInternalChildRange(removeIndex, args.ItemUICount);
                    }
                    _realizedChildren.Clear();
                    break;

                case NotifyCollectionChangedAction.Replace:
                    // Simply replace the elements at the index with the next elements
                    if (args.ItemCount > 0)
                    {
                        // The containers at the replaced position are removed so fresh ones are
                        // generated for the new items at the next measure.
                        var itemPos = args.Position;
                        if (itemPos.Index >= 0 && itemPos.Index < InternalChildren.Count)
                        {
                            base.RemoveInternalChildRange(itemPos.Index, args.ItemCount);
                        }
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // A reset scrolls back to the start and forgets all realized and recycled
                    // containers and the recorded visible range.
                    SetVerticalOffset(0);
                    SetHorizontalOffset(0);
                    _realizedChildren.Clear();
                    _collapsedChildren.Clear();
                    _visibleRange.SetFirstIndex(0);
                    _visibleRange.SetLastIndex(0);
                    break;
            }
        }

        /// <summary>
        /// The main function in VirtualizingWrapPanel. This will decide how the panel will arrange it's items.
        /// </summary>
        /// <param name="availableSize">Size available</param>
        /// <returns>Desired size</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Snapshot of the scroll data before this pass; it is compared at the end to decide
            // whether the ScrollViewer must refresh its scroll bars.
            var lastViewPortInfo = _lastViewportInfo;
            IHierarchicalVirtualizationAndScrollInfo parentScrollInfo = null;
            bool isWidthNotConstrained = double.IsInfinity(availableSize.Width);
            bool isHeightNotConstrained = double.IsInfinity(availableSize.Height);
            bool isPixelScrolling = _virtualizationEnabled;
            Size headerSize = default(Size);
            Size headerPixelSize = default(Size);
            Point groupOffset = default(Point);
            int lineCount, itemsPerLine;

            // Without a ScrollViewer owner the panel may be nested in a GroupItem whose parent is
            // a VirtualizingStackPanel; then the available size and offsets come from the parent's
            // viewport constraints.
            if (ScrollOwner == null)
            {
                var groupItem = this.TryFindParent<GroupItem>();
                parentScrollInfo = GetParentHeirarchicalElement(groupItem);

                // Грубо говоря предпологаем что мы обертка для более высокуровневого ViritulalizedPanel
                if (parentScrollInfo != null)
                {
                    Rect parentViewport = parentScrollInfo.Constraints.Viewport;
                    var headerDesiredSizes = parentScrollInfo.HeaderDesiredSizes;
                    Size headerLogicalSize = headerDesiredSizes.LogicalSize;
                    headerPixelSize = headerDesiredSizes.PixelSize;
                    // Header size is taken in pixels or in logical units to match the scroll mode
                    // used for the offset arithmetic below.
                    headerSize = isPixelScrolling ? headerPixelSize : headerLogicalSize;

                    // The parent viewport can start above or left of this group; negative
                    // positions are treated as 0.
                    var viewportOffset = new Point(
                        Math.Max(0d, parentViewport.Location.X),
                        Math.Max(0d, parentViewport.Location.Y));
                    groupOffset = GetGroupItemOffset(groupItem);
                    Size parentViewportSize = parentViewport.Size;

                    // An unconstrained dimension is replaced by the parent viewport's size, so
                    // only what fits in the parent's view is realized.
                    if (isWidthNotConstrained)
                        availableSize.Width = parentViewportSize.Width;
                    if (isHeightNotConstrained)
                        availableSize.Height = parentViewportSize.Height;

                    // Eliminate the height taken by the group header
                    double height = availableSize.Height - Math.Max(0d, headerSize.Height - viewportOffset.Y);
                    // Example: viewport height 600, header 40 and parent viewport offset 10 leave
                    // 30 pixels of header visible, so 570 remains; once the offset reaches 40
                    // nothing is subtracted.
                    availableSize.Height = Math.Max(0d, height);

                    // When the group starts to the right of the parent viewport's left edge, that
                    // gap is taken off the available width.
                    if (groupOffset.X > viewportOffset.X)
                    {
                        availableSize.Width = Math.Max(0d,
                            availableSize.Width -
                            (groupOffset.X - viewportOffset.X));
                    }

                    // Offset and viewport come from the parent; the extent keeps its previous
                    // value until it is recomputed below.
                    _lastViewportInfo = new ScrollData
                    {
                        Offset = viewportOffset,
                        ViewportSize = availableSize,
                        ExtentSize = lastViewPortInfo.ExtentSize
                    };
                }
            }
            // Example: 23 items, width 450 and 100-wide items give 4 items per line and 6 lines.
            GetVisibleRange(availableSize, out lineCount, out itemsPerLine);

            ItemsControl itemsOwner = ItemsControl.GetItemsOwner(this);
            bool canContentScroll = itemsOwner != null && ScrollViewer.GetCanContentScroll(itemsOwner);

            Size pixelExtent, logicalExtent;
            if (_isHorizontal)
            {
                pixelExtent = new Size(itemsPerLine * _childrenSize.Width, lineCount * _childrenSize.Height);
                // With a ScrollViewer that scrolls physically, a viewport height that is not a
                // multiple of the item height adds one to the logical line count; for example 250
                // against 100-high items adds one line. The pixel extent above is already fixed.
                if (ScrollOwner != null && !canContentScroll && !double.IsInfinity(availableSize.Height) && availableSize.Height % _childrenSize.Height != 0)
                    lineCount++;
                logicalExtent = new Size(itemsPerLine, lineCount);
            }
            else
            {
                pixelExtent = new Size(lineCount * _childrenSize.Width, itemsPerLine * _childrenSize.Height);
                if (ScrollOwner != null && !canContentScroll && !double.IsInfinity(availableSize.Width) && availableSize.Width % _childrenSize.Width != 0)
                    lineCount++;
                logicalExtent = new Size(lineCount, itemsPerLine);
            }

            // At least one pixel, so the divisions below never divide by zero.
            double itemWidth = Math.Max(1d, _childrenSize.Width);
            double itemHeight = Math.Max(1d, _childrenSize.Height);

            Size pixelViewport, logicalViewport;
            if (_isHorizontal)
            {
                // Partly visible lines count as visible: a height of 450 with 100-high items gives
                // 5 lines; an unbounded height shows every line.
                int visibleLines = double.IsInfinity(availableSize.Height) ? lineCount : (int)Math.Ceiling(availableSize.Height / itemHeight);
                logicalViewport = new Size(itemsPerLine, visibleLines);
                pixelViewport = new Size(
                    Math.Min(availableSize.Width, itemsPerLine * itemWidth),
                    Math.Min(availableSize.Height, visibleLines * itemHeight));
            }
            else
            {
                int visibleLines = double.IsInfinity(availableSize.Width) ? lineCount : (int)Math.Ceiling(availableSize.Width / itemWidth);
                logicalViewport = new Size(visibleLines, itemsPerLine);
                pixelViewport = new Size(
                    Math.Min(availableSize.Width, visibleLines * itemWidth),
                    Math.Min(availableSize.Height, itemsPerLine * itemHeight));
            }

            // The published viewport and extent use pixels or lines according to the scroll unit;
            // the offset is carried over.
            _lastViewportInfo = new ScrollData
            {
                Offset = _lastViewportInfo.Offset,
                ViewportSize = isPixelScrolling ? pixelViewport : logicalViewport,
                ExtentSize = isPixelScrolling ? pixelExtent : logicalExtent
            };

            bool hasScrollOwner = ScrollOwner != null;
            // When the content shrank or the viewport grew so the offset points past the end, it
            // is pulled back to extent minus viewport, not below zero; for example extent 600,
            // viewport 450, offset 300 becomes 150.
            if (hasScrollOwner && _lastViewportInfo.Offset.X + _lastViewportInfo.ViewportSize.Width > _lastViewportInfo.ExtentSize.Width)
            {
                _lastViewportInfo.Offset.X = Math.Max(0d,
                    _lastViewportInfo.ExtentSize.Width - _lastViewportInfo.ViewportSize.Width);
            }

            if (hasScrollOwner && _lastViewportInfo.Offset.Y + _lastViewportInfo.ViewportSize.Height > _lastViewportInfo.ExtentSize.Height)
            {
                _lastViewportInfo.Offset.Y = Math.Max(0d,
                    _lastViewportInfo.ExtentSize.Height - _lastViewportInfo.ViewportSize.Height);
            }

            // -1 marks that no range is realized, which is what stays recorded when there are no
            // items.
            int viewportStartIndex = -1;
            int viewportEndIndex = -1;
            int itemsCount = ItemsCount;

            bool shouldVirtualize = ShouldVirtualize();
            if (itemsCount > 0)
            {
                // Scroll position along the stacking axis; for vertical orientation inside a group
                // the group's own horizontal offset is removed first.
                var position = _isHorizontal ? VerticalOffset : Math.Max(0d, HorizontalOffset - groupOffset.X);
                var step = _isHorizontal ? itemHeight : itemWidth;
                var headerLength = _isHorizontal ? headerSize.Height : 0d;
                var viewportDepth = _isHorizontal ? availableSize.Height : availableSize.Width;

                if (shouldVirtualize)
                {
                    viewportStartIndex = isPixelScrolling
                        ? (int)Math.Floor(Math.Max(0d, position - headerLength) / step) * itemsPerLine
                        : (int)(position * itemsPerLine);
                    // An unbounded viewport depth realizes up to the last item.
                    if (double.IsInfinity(viewportDepth))
                        viewportEndIndex = itemsCount - 1;
                    else
                    {
                        viewportEndIndex = isPixelScrolling
                            ? (int)Math.Ceiling((Math.Max(0d, position - headerLength) + viewportDepth) / step) * itemsPerLine - 1
                            : viewportStartIndex + (int)Math.Ceiling(viewportDepth / step) * itemsPerLine - 1;
                        viewportEndIndex = Math.Min(itemsCount - 1, viewportEndIndex);
                    }
                }
                else
                {
                    // With virtualization off the whole collection is realized.
                    viewportStartIndex = 0;
                    viewportEndIndex = itemsCount - 1;
                }

                // Containers outside the range are released before the range is realized.
                CleanUpItems(viewportStartIndex, viewportEndIndex);
                if (viewportStartIndex >= 0 && viewportStartIndex < itemsCount && viewportEndIndex >= 0)
                    Realize(viewportStartIndex, viewportEndIndex);

                // Nested in a group, the sizes are reported to the parent GroupItem so the outer
                // VirtualizingStackPanel can account for this group's realized lines.
                if (parentScrollInfo != null)
                {
                    Position firstPosition = GetRowColumnByIndexVh(viewportStartIndex, itemsPerLine);
                    Position lastPosition = GetRowColumnByIndexVh(viewportEndIndex, itemsPerLine);
                    // Example: first index 8 on row 2 and last index 27 on row 6 give 5 lines in
                    // the viewport.
                    int linesInViewport = _isHorizontal
                        ? lastPosition.Row - firstPosition.Row
                        : lastPosition.Column - firstPosition.Column;
                    linesInViewport++;
                    linesInViewport = Math.Max(0, linesInViewport);
                    // The logical viewport counts realized lines along the stacking axis and one
                    // unit across it, or nothing when no line is realized.
                    logicalViewport = _isHorizontal
                        ? new Size(linesInViewport > 0 ? 1 : 0, linesInViewport)
                        : new Size(linesInViewport, linesInViewport > 0 ? 1 : 0);

                    if (isPixelScrolling)
                    {
                        // In pixel mode the logical extent is set to the logical viewport, with 1
                        // by 1 as the minimum when nothing is visible.
                        logicalExtent = logicalViewport;
                        if (logicalExtent == default(Size))
                            logicalExtent = new Size(1d, 1d);
                    }

                    Size logicalBefore = _isHorizontal ? new Size(logicalViewport.Width, 0d) : new Size(0d, logicalViewport.Height);
                    Size logicalAfter = _isHorizontal ? new Size(logicalViewport.Width, 0d) : new Size(0d, logicalViewport.Height);

                    if (logicalViewport == default(Size))
                        pixelViewport = default(Size);

                    // Part of the first realized line hidden before the viewport: the offset minus
                    // that line's position and the header, never negative. Example: offset 250,
                    // first row 2 at 200, header 40 gives 10.
                    double pixelBeforeLength = _isHorizontal
                        ? firstPosition.Row * _childrenSize.Height
                        : firstPosition.Column * _childrenSize.Width;
                    pixelBeforeLength = Math.Max(0d, _isHorizontal
                        ? VerticalOffset - pixelBeforeLength - headerPixelSize.Height
                        : HorizontalOffset - pixelBeforeLength);
                    if (!_isHorizontal && HorizontalOffset > groupOffset.X)
                        pixelBeforeLength = Math.Max(0d, pixelBeforeLength - groupOffset.X);
                    Size pixelBefore = _isHorizontal
                        ? new Size(pixelViewport.Width, pixelBeforeLength)
                        : new Size(pixelBeforeLength, pixelViewport.Height);

                    // Part of the last realized line reaching past the parent viewport in pixel
                    // mode; it is zero in item mode or when nothing is realized.
                    double pixelAfterLength = _isHorizontal
                        ? lastPosition.Row * _childrenSize.Height
                        : lastPosition.Column * _childrenSize.Width;
                    if (viewportEndIndex >= 0 && isPixelScrolling)
                    {
                        Size groupViewportSize = parentScrollInfo.Constraints.Viewport.Size;
                        pixelAfterLength = _isHorizontal
                            ? _childrenSize.Height - (groupViewportSize.Height - pixelAfterLength - headerPixelSize.Height + VerticalOffset)
                            : _childrenSize.Width - (groupViewportSize.Width - groupOffset.X - pixelAfterLength + HorizontalOffset);
                    }
                    else
                    {
                        pixelAfterLength = 0d;
                    }
                    pixelAfterLength = Math.Max(0d, pixelAfterLength);
                    Size pixelAfter = _isHorizontal
                        ? new Size(pixelViewport.Width, pixelAfterLength)
                        : new Size(pixelAfterLength, pixelViewport.Height);

                    // Pixel mode trims the viewport to what remains of the extent past the offset,
                    // plus the header; item mode turns the realized line count back into pixels.
                    if (isPixelScrolling)
                    {
                        pixelViewport = _isHorizontal
                            ? new Size(pixelViewport.Width, Math.Min(pixelViewport.Height, Math.Max(0d, headerLength + ExtentHeight - VerticalOffset)))
                            : new Size(Math.Min(pixelViewport.Width, Math.Max(0d, ExtentWidth - HorizontalOffset)), pixelViewport.Height);
                    }
                    else
                    {
                        pixelViewport = _isHorizontal
                            ? new Size(pixelViewport.Width, logicalViewport.Height * step)
                            : new Size(logicalViewport.Width * step, pixelViewport.Height);
                    }

                    parentScrollInfo.ItemDesiredSizes = new HierarchicalVirtualizationItemDesiredSizes(
                        logicalExtent, logicalViewport, logicalBefore, logicalAfter,
                        pixelExtent, pixelViewport, pixelBefore, pixelAfter);
                }
            }
            else
            {
                // With no items every realized container is released and empty desired sizes are
                // reported to the parent.
                CleanUpItems(0, InternalChildren.Count);
                if (parentScrollInfo != null)
                    parentScrollInfo.ItemDesiredSizes = default(HierarchicalVirtualizationItemDesiredSizes);
            }

            // The ScrollViewer is only told to refresh when offset, viewport or extent actually
            // changed in this pass.
            if (lastViewPortInfo.Offset != _lastViewportInfo.Offset ||
                lastViewPortInfo.ViewportSize != _lastViewportInfo.ViewportSize ||
                lastViewPortInfo.ExtentSize != _lastViewportInfo.ExtentSize)
            {
                InvalidateScrollInfoIfNeeded();
            }

            // Keyboard navigation, paging and GetOffsets later read this range and size, so they
            // work on the state of the last measure.
            _visibleRange.SetFirstIndex(viewportStartIndex);
            _visibleRange.SetLastIndex(viewportEndIndex);
            _visibleRange.SetChildSize(availableSize);
            HandleCollapsedItems();

            // Nested in a group the full pixel extent is requested so the parent stack panel sizes
            // the group; under a ScrollViewer the desired size is capped at the available size,
            // e.g. extent 400 by 600 in 450 by 450 gives 400 by 450.
            if (ScrollOwner == null)
                return pixelExtent;

            return new Size(Math.Min(availableSize.Width, pixelExtent.Width),
                Math.Min(availableSize.Height, pixelExtent.Height));
        }

        /// <summary>
        /// Recycled containers stay children but are hidden; Realize clears their Visibility again
        /// when the generator hands one back.
        /// </summary>
        private void HandleCollapsedItems()
        {
            foreach (var child in _collapsedChildren)
            {
                child.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Positions the realized children in the grid.
        /// </summary>
        /// <param name="finalSize">Last resource</param>
        /// <returns>Desired Size</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // If nothing is in the list, there is nothing to do
            if (ItemsCount == 0)
                return finalSize;

            // Determine the visible range
            int startIndex, endIndex;
            // The out values arrive as line count then items per line, so endIndex holds items per
            // line and serves as the divisor for every cell position.
            GetVisibleRange(finalSize, out startIndex, out endIndex);

            // zoom is the scrolled distance from CalculateScrollUnitSize, subtracted from every
            // cell along the stacking axis.
            var zoom = CalculateScrollUnitSize(endIndex);
            foreach (var child in _realizedChildren)
            {
                var index = child.Key;
                var element = child.Value;

                // Example: horizontal, 4 per line, 100 by 100 cells, index 13 lands at row 3,
                // column 1, so its cell is (100, 300); with 250 pixels scrolled it is arranged at
                // y 50.
                var itemPos = GetRowColumnByIndexVh(index, endIndex);
                var itemRect = new Rect(
                    itemPos.Column * _childrenSize.Width,
                    itemPos.Row * _childrenSize.Height,
                    _childrenSize.Width,
                    _childrenSize.Height
                );

                this.ArrangeWithOffset(element, itemRect, zoom);
            }

            return finalSize;
        }

        /// <summary>
        /// The keyboard focus has changed... meaning the user might be using the keyboard instead of
        /// the mouse to select the items within the list
        /// </summary>
        /// <param name="e">Focus Event Args</param>
        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            CacheLastFocusedElement(e.NewFocus as DependencyObject);
        }

        /// <summary>
        /// Losing focus forgets the tracked item, so navigation starts again from -1.
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            _internalUpKeyRow = -1;
        }

        /// <summary>
        /// Handling the keyboard navigation
        /// </summary>
        /// <param name="e">OnkeyDown event args</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Inside a grouped list Page Up and Page Down are swallowed; a ListBox owner and Alt
            // combinations are left entirely to default handling.
            base.OnKeyDown(e);

            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            if (itemsControl != null && itemsControl.IsGrouping)
            {
                if (e.Key == Key.Prior || e.Key == Key.Next)
                {
                    e.Handled = true;
                    return;
                }
            }
            if (itemsControl is ListBox)
                return;
            if ((e.KeyboardDevice.Modifiers & ModifierKeys.Alt) != 0)
                return;

            // In right-to-left flow Left and Right are swapped so the arrows follow the visual
            // direction.
            bool isRightToLeft = FlowDirection == FlowDirection.RightToLeft;
            bool isShiftModifier = (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) != 0;

            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = MoveFocus(FocusNavigationDirection.Down);
                    break;
                case Key.Up:
                    e.Handled = MoveFocus(FocusNavigationDirection.Up);
                    break;
                case Key.Left:
                    e.Handled = MoveFocus(isRightToLeft
                                              ? FocusNavigationDirection.Right
                                              : FocusNavigationDirection.Left);
                    break;
                case Key.Right:
                    e.Handled = MoveFocus(isRightToLeft
                                              ? FocusNavigationDirection.Left
                                              : FocusNavigationDirection.Right);
                    break;
                case Key.Home:
                    e.Handled = MoveFocus(FocusNavigationDirection.First);
                    break;
                case Key.End:
                    e.Handled = MoveFocus(FocusNavigationDirection.Last);
                    break;
                case Key.Tab:
                    e.Handled = MoveFocus(isShiftModifier
                                              ? FocusNavigationDirection.Previous
                                              : FocusNavigationDirection.Next);
                    break;
                case Key.Prior:
                    // Page keys start from the tracked focus index, not from the element that
                    // currently has focus.
                    e.Handled = MovePage(FocusNavigationDirection.Up, _internalUpKeyRow);
                    break;
                case Key.Next:
                    e.Handled = MovePage(FocusNavigationDirection.Down, _internalUpKeyRow);
                    break;
            }
        }

        /// <summary>
        /// Updating the orientation and item size when they have changed.
        /// </summary>
        /// <param name="obj">Source of the property changed</param>
        /// <param name="arg">Event arguments</param>
        private static void OnPropertyChanged(
            DependencyObject obj, DependencyPropertyChangedEventArgs arg)
        {
            // Each size property rebuilds _childrenSize from its new value plus the other
            // property's current value; every change, including ScrollStep, invalidates measure.
            var panel = obj as VirtualizingWrapPanel;
            if (panel == null)
                return;

            if (arg.Property == OrientationProperty)
            {
                panel._isHorizontal = (Orientation)arg.NewValue == Orientation.Horizontal;
            }
            else if (arg.Property == ItemWidthProperty)
            {
                panel._childrenSize = new Size((double)arg.NewValue, panel.ItemHeight);
            }
            else if (arg.Property == ItemHeightProperty)
            {
                panel._childrenSize = new Size(panel.ItemWidth, (double)arg.NewValue);
            }
            panel.InvalidateMeasure();
        }

        /// <summary>
        /// Offset of the group item relative to its items host
        /// </summary>
        /// <param name="groupItem">Searched item</param>
        private static Point GetGroupItemOffset(GroupItem groupItem)
        {
            IHierarchicalVirtualizationAndScrollInfo scrollInfo = groupItem;

            Panel parent = scrollInfo != null ? scrollInfo.ItemsHost : null;

            if (parent == null || !parent.IsVisible)
                return default(Point);

            GeneralTransform transform = groupItem.TransformToVisual(parent);

            if (transform == null)
                return default(Point);

            FrameworkElement element = scrollInfo as FrameworkElement;
            Thickness itemMargins = !(scrollInfo is FrameworkElement)
                ? default(Thickness)
                : element.Margin;

            HierarchicalVirtualizationHeaderDesiredSizes headerDesiredSizes = scrollInfo.HeaderDesiredSizes;
            Rect itemBounds = new Rect(default(Point), headerDesiredSizes.PixelSize);
            itemBounds.Offset(-itemMargins.Left, -itemMargins.Top);

            Rect layoutBounds = transform.TransformBounds(itemBounds);
            // An exact zero stays zero; any other edge position is negated to give the offset.
            double offsetX = (0 == layoutBounds.Left) ? 0 : -layoutBounds.Left;
            double offsetY = (0 == layoutBounds.Top) ? 0 : -layoutBounds.Top;

            // When no horizontal offset was found, the left margin of the items host's visual
            // parent is used instead.
            if (0 == offsetX)
            {
                var host = VisualTreeHelper.GetParent(scrollInfo.ItemsHost) as FrameworkElement;
                if (host != null)
                {
                    Thickness h = host.Margin;
                    offsetX = h.Left;
                }
            }

            return new Point(offsetX, offsetY);
        }

        /// <summary>
        /// Distance in pixels that the content is scrolled along the wrapping direction
        /// </summary>
        private double CalculateScrollUnitSize(int itemsPerLine)
        {
            double offset;
            if (_virtualizationEnabled)
            {
                offset = _isHorizontal ? VerticalOffset : HorizontalOffset;
            }
            else
            {
                var firstPosition = GetRowColumnByIndexVh(_visibleRange.GetFirstIndex(), itemsPerLine);
                offset = _isHorizontal
                    ? firstPosition.Row * _childrenSize.Height
                    : firstPosition.Column * _childrenSize.Width;
            }
            return offset;
        }

        /// <summary>
        /// Viewport length along the stacking axis in the current units; in item mode it is one
        /// line shorter when the last realized item is clipped, so a 5-line viewport pages by 4 and
        /// the partly shown line is shown again.
        /// </summary>
        private double GetPageSize()
        {
            double pageSize = _isHorizontal ? ViewportHeight : ViewportWidth;
            bool lastItemVisible = IsItemFullyVisible(_visibleRange.GetLastIndex());
            if (!_virtualizationEnabled && !lastItemVisible)
                pageSize = Math.Max(0d, pageSize - 1d);
            return pageSize;
        }

        /// <summary>
        /// Focuses the page target and reports the key as handled only when the index differs from
        /// the tracked one.
        /// </summary>
        private bool MovePage(FocusNavigationDirection direction, int fromIndex)
        {
            int itemsPerLine;
            int newIndex = GetPageIndex(direction, fromIndex, out itemsPerLine);
            if (newIndex != _internalUpKeyRow)
            {
                var position = GetRowColumnByIndexVh(newIndex, itemsPerLine);
                FocusRowColumn(newIndex, position);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Get the page up or page down index
        /// </summary>
        /// <param name="direction">Up or Down</param>
        /// <param name="fromIndex">Index</param>
        /// <param name="itemsPerLine">Items in one line</param>
        private int GetPageIndex(FocusNavigationDirection direction, int fromIndex, out int itemsPerLine)
        {
            // Uses the size recorded by the last measure, so paging follows the grid as it was
            // last laid out.
            int lineCount;
            GetVisibleRange(_visibleRange.GetChildSize(), out lineCount, out itemsPerLine);
            var current = GetRowColumnByIndexVh(fromIndex, itemsPerLine);
            var first = GetRowColumnByIndexVh(_visibleRange.GetFirstIndex(), itemsPerLine);
            var last = GetRowColumnByIndexVh(_visibleRange.GetLastIndex(), itemsPerLine);

            if (direction == FocusNavigationDirection.Up)
                return CalculatePageUpIndex(itemsPerLine, fromIndex, current, first, last);

            return CalculatePageDownIndex(itemsPerLine, fromIndex, current, first, last);
        }

        /// <summary>
        /// Inside the view, the first press moves to the same column on the first visible line;
        /// from that line or from outside the view it moves back by the number of fully visible
        /// lines, at least one. Example: 4 per line, rows 2 to 6 visible, focus 25 (row 6, column
        /// 1) goes to 9; again from 9 it gives 9 minus 16, clamped to 0.
        /// </summary>
        private int CalculatePageUpIndex(int itemsPerLine, int fromIndex, Position current, Position first, Position last)
        {
            bool isInView = _visibleRange.GetFirstIndex() <= fromIndex && !(fromIndex > _visibleRange.GetLastIndex());
            int newIndex;
            if (_isHorizontal)
            {
                if (isInView && current.Row > first.Row)
                {
                    newIndex = first.Row * itemsPerLine + current.Column;
                }
                else
                {
                    int lastLine = GetLastFullyVisibleLine(last.Row);
                    int lines = Math.Max(1, lastLine - first.Row);
                    newIndex = fromIndex - lines * itemsPerLine;
                }
            }
            else if (isInView && current.Column > first.Column)
            {
                newIndex = first.Column * itemsPerLine + current.Row;
            }
            else
            {
                int lastLine = GetLastFullyVisibleLine(last.Column);
                int lines = Math.Max(1, lastLine - first.Column);
                newIndex = fromIndex - lines * itemsPerLine;
            }
            return Math.Max(0, newIndex);
        }

        private int CalculatePageDownIndex(int itemsPerLine, int fromIndex, Position current, Position first, Position last)
        {
            bool isInView = _visibleRange.GetFirstIndex() <= fromIndex && !(fromIndex > _visibleRange.GetLastIndex());
            int newIndex;
            if (_isHorizontal)
            {
                int lastLine = GetLastFullyVisibleLine(last.Row);
                if (isInView && current.Row < lastLine)
                {
                    newIndex = lastLine * itemsPerLine + current.Column;
                }
                else
                {
                    int lines = Math.Max(1, lastLine - first.Row);
                    newIndex = fromIndex + lines * itemsPerLine;
                }
            }
            else
            {
                int lastLine = GetLastFullyVisibleLine(last.Column);
                if (isInView && current.Column < lastLine)
                {
                    newIndex = lastLine * itemsPerLine + current.Row;
                }
                else
                {
                    int lines = Math.Max(1, lastLine - first.Column);
                    newIndex = fromIndex + lines * itemsPerLine;
                }
            }
            return Math.Min(ItemsCount - 1, newIndex);
        }

        private int GetLastFullyVisibleLine(int line)
        {
            if (!IsItemFullyVisible(_visibleRange.GetLastIndex()))
                line = Math.Max(0, line - 1);
            return line;
        }

        /// <summary>
        /// False when the item has no container or no ScrollViewer ancestor. Otherwise the
        /// container's bounds in ScrollViewer coordinates are compared with the panel's render size
        /// along the stacking axis; the strict comparison means an item ending exactly at 500 in a
        /// 500-high panel counts as clipped.
        /// </summary>
        private bool IsItemFullyVisible(int index)
        {
            var generator = Generator;
            DependencyObject container = generator == null ? null : generator.ContainerFromIndex(index);
            UIElement element = container as UIElement;
            ScrollViewer scrollViewer = element != null ? element.TryFindParent<ScrollViewer>() : null;
            if (element == null || scrollViewer == null)
                return false;

            Rect bounds = element.TransformToAncestor(scrollViewer).TransformBounds(new Rect(element.RenderSize));
            if (!_isHorizontal)
                return bounds.Right < RenderSize.Width;

            return bounds.Bottom < RenderSize.Height;
        }

        /// <summary>
        /// Number of lines and number of items in one line for the given size
        /// </summary>
        private void GetVisibleRange(Size availableSize, out int lineCount, out int itemsPerLine)
        {
            double visualLength = _isHorizontal
                ? availableSize.Width
                : availableSize.Height;

            int count = this.ItemsCount;

            if (count == 0)
            {
                lineCount = 0;
                itemsPerLine = 0;
                return;
            }

            if (double.IsInfinity(visualLength))
            {
                lineCount = 1;
                itemsPerLine = count;
                return;
            }

            double itemLength = _isHorizontal
                ? this._childrenSize.Width
                : this._childrenSize.Height;

            itemsPerLine = (int)Math.Floor(visualLength / itemLength);

            if (itemsPerLine <= 0)
                itemsPerLine = 1;

            if (itemsPerLine >= count)
                lineCount = 1;
            else
                lineCount = (int)Math.Ceiling((double)count / (double)itemsPerLine);

            itemsPerLine = Math.Min(itemsPerLine, count);
        }

        /// <summary>
        /// Generates the containers for the items in the given range
        /// </summary>
        /// <param name="startIndex">Start looking through the collection at this index</param>
        /// <param name="endIndex">Finish looking at index</param>
        private void Realize(int startIndex, int endIndex)
        {
            UIElementCollection children = InternalChildren;
            IItemContainerGenerator generator = ItemContainerGenerator;

            if (generator != null)
            {
                var startPos = generator.GeneratorPositionFromIndex(startIndex);

                // childIndex is where the next new child belongs in InternalChildren and advances
                // with every item, including skipped ones.
                int childIndex = (startPos.Offset == 0) ? startPos.Index : startPos.Index + 1;
                using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
                {
                    for (int itemIndex = startIndex; itemIndex <= endIndex; itemIndex++, childIndex++)
                    {
                        bool newItem;
                        var child = generator.GenerateNext(out newItem) as UIElement;
                        if (child == null)
                        {
                            continue;
                        }

                        if (!newItem)
                        {
                            if (!child.IsVisible)
                                child.ClearValue(VisibilityProperty);
                            _collapsedChildren.Remove(child);
                        }
                        else if (childIndex >= children.Count)
                        {
                            AddInternalChild(child);
                        }
                        else
                        {
                            InsertInternalChild(childIndex, child);
                        }

                        generator.PrepareItemContainer(child);

                        _realizedChildren[itemIndex] = child;

                        // Measured at the fixed item size; layout never uses a child's own desired
                        // size.
                        child.Measure(_childrenSize);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the cell by the scrolled distance along the stacking axis when the panel does its
        /// own scrolling; nested in a group with pixel scrolling the cell stays in content
        /// coordinates.
        /// </summary>
        private void ArrangeWithOffset(UIElement child, Rect itemRect, double offset)
        {
            if (ScrollOwner != null || !_virtualizationEnabled)
            {
                if (_isHorizontal)
                {
                    itemRect.Y = itemRect.Y - offset;
                }
                else
                {
                    itemRect.X = itemRect.X - offset;
                }
            }

            child.Arrange(itemRect);
        }

        /// <summary>
        /// Walks up the visual tree from the focused element until it reaches a container the
        /// generator knows, and records that item's index; if none is found the earlier value
        /// stays.
        /// </summary>
        private void CacheLastFocusedElement(DependencyObject d)
        {
            // Clicking on a blank area resets the last focused index
            if (d == null)
            {
                _internalUpKeyRow = -1;
                return;
            }

            var parent = d;
            var itemsGen = Generator;

            while (parent != null && itemsGen != null)
            {
                var index = itemsGen.IndexFromContainer(parent);

                if (index == -1)
                {
                    // Get the next item to check
                    parent = VisualTreeHelper.GetParent(parent);
                }
                else
                {
                    // We found the item that was focused, we can exit
                    _internalUpKeyRow = index;
                    return;
                }
            }
        }

        /// <summary>
        /// Оперделение значения записи
        /// </summary>
        /// <param name="row">index на странице</param>
        /// <param name="columnCount">Рядов на странице</param>
        private Position GetRowColumnByIndexVh(int row, int columnCount)
        {
            if (columnCount < 1) return new Position();
            else
            {
                int r = (int)(row / columnCount);
                int c = (int)(row % columnCount);
                if (!_isHorizontal)
                {
                    return new Position(c, r);
                }
                return new Position(r, c);
            }
        }

        /// <summary>
        /// Moves along a line change the index by 1 and moves across lines by the items per line,
        /// with the axes swapped by orientation. The result is clamped to the item range, so with
        /// 23 items and 4 per line, Down from 21 gives 25 and is cut back to 22.
        /// </summary>
        private int FindIndexByRowColumn(FocusNavigationDirection direction, int index, int columnCount)
        {
            int new_index = index;
            int count = ItemsCount;

            switch (direction)
            {
                case FocusNavigationDirection.Next:
                    new_index++;
                    break;
                case FocusNavigationDirection.Previous:
                    new_index--;
                    break;
                case FocusNavigationDirection.First:
                    new_index = 0;
                    break;
                case FocusNavigationDirection.Last:
                    new_index = count - 1;
                    break;
                case FocusNavigationDirection.Left:
                    new_index -= _isHorizontal ? 1 : columnCount;
                    break;
                case FocusNavigationDirection.Right:
                    new_index += _isHorizontal ? 1 : columnCount;
                    break;
                case FocusNavigationDirection.Up:
                    new_index -= _isHorizontal ? columnCount : 1;
                    break;
                case FocusNavigationDirection.Down:
                    new_index += _isHorizontal ? columnCount : 1;
                    break;
            }

            new_index = Math.Min(count - 1, new_index);
            new_index = Math.Max(0, new_index);

            return new_index;
        }

        /// <summary>
        /// Get the next row/column index
        /// </summary>
        /// <param name="direction">Direction to go to</param>
        /// <param name="fromIndex">Index to move from</param>
        private int GetNextIndex(FocusNavigationDirection direction, int fromIndex)
        {
            int lineCount, itemsPerLine;
            GetVisibleRange(_visibleRange.GetChildSize(), out lineCount, out itemsPerLine);
            return FindIndexByRowColumn(direction, fromIndex, itemsPerLine);
        }

        /// <summary>
        /// Move the keyboard focus in the given direction
        /// </summary>
        /// <returns>True if the move was successful</returns>
        private bool MoveFocus(FocusNavigationDirection direction)
        {
            int lineCount, itemsPerLine;
            GetVisibleRange(_visibleRange.GetChildSize(), out lineCount, out itemsPerLine);
            int newIndex = GetNextIndex(direction, _internalUpKeyRow);
            if (_internalUpKeyRow == newIndex)
                return false;

            var currentPosition = GetRowColumnByIndexVh(_internalUpKeyRow, itemsPerLine);
            var newPosition = GetRowColumnByIndexVh(newIndex, itemsPerLine);
            if (IsIndexOnCurrentVisualViewport(currentPosition, newPosition, direction))
            {
                FocusRowColumn(newIndex, newPosition);
                return true;
            }
            return false;
        }

        /// <summary>
        /// An item without a container is realized on its own and arranged at its cell at once, so
        /// BringIntoView has a position to work with. For a bound owner in single selection mode
        /// the collection view's current item is moved to this item. The returned container can be
        /// null.
        /// </summary>
        private UIElement BringRowColumnIntoView(int index, Position itemPos)
        {
            var itemRect = new Rect(itemPos.Column * _childrenSize.Width,
                itemPos.Row * _childrenSize.Height, _childrenSize.Width, _childrenSize.Height);

            var generator = Generator;
            var container = (generator == null ? null : generator.ContainerFromIndex(index)) as FrameworkElement;
            if (container == null)
            {
                Realize(index, index);
                generator = Generator;
                container = (generator == null ? null : generator.ContainerFromIndex(index)) as FrameworkElement;
                int lineCount, itemsPerLine;
                GetVisibleRange(_visibleRange.GetChildSize(), out lineCount, out itemsPerLine);
                this.ArrangeWithOffset(container, itemRect, CalculateScrollUnitSize(itemsPerLine));
            }

            if (container != null)
                container.BringIntoView();

            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            if (itemsControl != null && itemsControl.ItemsSource != null)
            {
                generator = Generator;
                object item = generator == null ? null : generator.ItemFromContainer(container);
                ICollectionView view = CollectionViewSource.GetDefaultView(itemsControl.ItemsSource);
                if (view != null && Virtualizing_SelectionMode(itemsControl))
                    view.MoveCurrentTo(item);
            }

            return container;
        }

        /// <summary>
        /// The tracked index is updated even when no container could be focused.
        /// </summary>
        private void FocusRowColumn(int index, Position itemPos)
        {
            var element = BringRowColumnIntoView(index, itemPos);
            if (element != null)
                element.Focus();
            _internalUpKeyRow = index;
        }

        /// <summary>
        /// Check whether the provided ItemsControl has single selection mode enabled.
        /// </summary>
        /// <param name="userControl">User control</param>
        /// <returns>True if selection mode is single</returns>
        private static bool Virtualizing_SelectionMode(DependencyObject userControl)
        {
            return (SelectionMode)userControl.GetValue(ListBox.SelectionModeProperty) == SelectionMode.Single;
        }

        /// <summary>
        /// Whether moving in the given direction changes the row or column
        /// </summary>
        /// <param name="original">Row/Column of selected item</param>
        /// <param name="current">Row/Column of new item to be focused</param>
        /// <param name="direction">Direction</param>
        private static bool IsIndexOnCurrentVisualViewport(Position original, Position current, FocusNavigationDirection direction)
        {
            switch (direction)
            {
                case FocusNavigationDirection.Next:
                case FocusNavigationDirection.Previous:
                case FocusNavigationDirection.First:
                case FocusNavigationDirection.Last:
                    return !(original.Column == current.Column && original.Row == current.Row);
                case FocusNavigationDirection.Left:
                case FocusNavigationDirection.Right:
                    return !(original.Column == current.Column);
                case FocusNavigationDirection.Up:
                case FocusNavigationDirection.Down:
                    return !(original.Row == current.Row);
            }

            return false;
        }

        /// <summary>
        /// Tell the scrolling presenter that the scrolling has altered
        /// </summary>
        private void InvalidateScrollInfoIfNeeded()
        {
            var scrollViewer = ScrollOwner;
            if (scrollViewer == null) return;

            scrollViewer.InvalidateScrollInfo();
        }

        /// <summary>
        /// Scrolls so that the container holding the given element becomes visible
        /// </summary>
        private void ScrollElementIntoView(UIElement element)
        {
            var generator = Generator;
            if (element == null || generator == null)
                return;

            int index = generator.IndexFromContainer(element);
            while (index == -1)
            {
                element = element.TryFindParent<UIElement>();
                if (element == null)
                    return;
                index = generator.IndexFromContainer(element);
            }

            var scrollViewer = element.TryFindParent<ScrollViewer>();
            if (scrollViewer != null)
            {
                Rect bounds = element.TransformToAncestor(scrollViewer)
                    .TransformBounds(new Rect(new Point(0d, 0d), element.RenderSize));
                Point newOffset = CalculateScrollOffset(bounds);
                this.SetHorizontalOffset(newOffset.X);
                this.SetVerticalOffset(newOffset.Y);
            }
        }

        /// <summary>
        /// The offset the viewport has to move to so that the given rectangle is visible
        /// </summary>
        /// <param name="childRect">Rectangle relative to the viewport</param>
        private Point CalculateScrollOffset(Rect childRect)
        {
            double offsetX = _lastViewportInfo.Offset.X;
            double offsetY = _lastViewportInfo.Offset.Y;
            bool isPixelScrolling = _virtualizationEnabled;

            if (childRect.Bottom > RenderSize.Height)
            {
                double delta = childRect.Bottom - RenderSize.Height;
                double step = isPixelScrolling ? delta : Math.Sign(delta) * Math.Ceiling(Math.Abs(delta) / _childrenSize.Height);
                offsetY = _lastViewportInfo.Offset.Y + step;
            }

            if (childRect.Top < 0d)
            {
                double delta = childRect.Top;
                double step = isPixelScrolling ? delta : Math.Sign(delta) * Math.Ceiling(Math.Abs(delta) / _childrenSize.Height);
                offsetY = _lastViewportInfo.Offset.Y + step;
            }

            if (childRect.Right > RenderSize.Width)
            {
                double delta = childRect.Right - RenderSize.Width;
                double step = isPixelScrolling ? delta : Math.Sign(delta) * Math.Ceiling(Math.Abs(delta) / _childrenSize.Width);
                offsetX = _lastViewportInfo.Offset.X + step;
            }

            if (childRect.Left < 0d)
            {
                double delta = childRect.Left;
                double step = isPixelScrolling ? delta : Math.Sign(delta) * Math.Ceiling(Math.Abs(delta) / _childrenSize.Width);
                offsetX = _lastViewportInfo.Offset.X + step;
            }

            return new Point(offsetX, offsetY);
        }

        /// <summary>
        /// Remove items that are no longer displayed
        /// </summary>
        /// <param name="startIndex">Start index</param>
        /// <param name="endIndex">End index</param>
        private void CleanUpItems(int startIndex, int endIndex)
        {
            var generator = ItemContainerGenerator as IRecyclingItemContainerGenerator;

            // A snapshot is iterated because entries are removed from the map inside the loop.
            foreach (var item in _realizedChildren.ToList())
            {
                var indexKey = item.Key;
                var element = item.Value;

                // Keep the element that has the keyboard focus
                if (element.IsKeyboardFocusWithin)
                    continue;

                GeneratorPosition childGeneratorPos = generator.GeneratorPositionFromIndex(indexKey);
                if (indexKey < startIndex || indexKey > endIndex)
                {
                    _realizedChildren.Remove(indexKey);
                    if (childGeneratorPos.Index == -1)
                    {
                        // Indicates the item has been removed from the Items collection.
                        int childIndex = InternalChildren.IndexOf(element);
                        if (childIndex != -1)
                        {
                            base.RemoveInternalChildRange(childIndex, 1);
                        }
                    }
                    else if (_VirtualizingRecycling)
                    {
                        generator.Recycle(childGeneratorPos, 1);
                        _collapsedChildren.Add(element);
                    }
                    else
                    {
                        generator.Remove(childGeneratorPos, 1);
                        int childIndex = InternalChildren.IndexOf(element);
                        if (childIndex != -1)
                        {
                            base.RemoveInternalChildRange(childIndex, 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the scroll info of the parent group item when this panel can virtualize inside it.
        /// </summary>
        /// <param name="groupItem">Parent</param>
        private IHierarchicalVirtualizationAndScrollInfo GetParentHeirarchicalElement(GroupItem groupItem)
        {
            IHierarchicalVirtualizationAndScrollInfo groupParent = groupItem;
            var groupManager = groupItem != null ? VisualTreeHelper.GetParent(groupItem) as VirtualizingStackPanel : null;
            if (groupParent != null && !groupParent.MustDisableVirtualization &&
                groupManager != null &&
                groupManager.Orientation == LogicalOrientation &&
                ShouldVirtualize())
            {
                return groupParent;
            }
            return null;
        }

        /// <summary>
        /// No owner means no virtualization; otherwise IsVirtualizing is required, and while
        /// grouping IsVirtualizingWhenGrouping as well.
        /// </summary>
        private bool ShouldVirtualize()
        {
            ItemsControl itemsControl = ItemsControl.GetItemsOwner(this);
            if (itemsControl == null)
                return false;

            bool isVirtualizing = VirtualizingPanel.GetIsVirtualizing(itemsControl);
            bool isVirtualizingWhenGrouping = VirtualizingPanel.GetIsVirtualizingWhenGrouping(itemsControl);
            bool isGrouping = itemsControl.IsGrouping;
            return !isGrouping && isVirtualizing || isGrouping && isVirtualizing && isVirtualizingWhenGrouping;
        }

        /// <summary>
        /// Index delta for the IPanelKeyboardHelper arrow helpers: zero when the move is clamped in
        /// place or stays on the same line. Example: horizontal, 4 per line, Down from 5 gives 9, a
        /// delta of 4.
        /// </summary>
        private int GetUpDownKeyStep(FocusNavigationDirection direction, int fromIndex)
        {
            int visibleRowsCount, visibleColumnsCount;
            GetVisibleRange(_visibleRange.GetChildSize(), out visibleRowsCount, out visibleColumnsCount);

            int newIndex = this.GetNextIndex(direction, fromIndex);
            if (fromIndex == newIndex) return 0;

            var currentPosition = this.GetRowColumnByIndexVh(fromIndex, visibleColumnsCount);
            var newPosition = this.GetRowColumnByIndexVh(newIndex, visibleColumnsCount);

            return IsIndexOnCurrentVisualViewport(currentPosition, newPosition, direction)
                ? newIndex - fromIndex
                : 0;
        }

        /// <summary>
        /// Row and column of a grid cell
        /// </summary>
        private struct Position
        {
            public readonly int Row;

            public readonly int Column;

            public Position(int row, int column)
            {
                this.Row = row;
                this.Column = column;
            }
        }

        /// <summary>
        /// State recorded by the last MeasureOverride: first and last realized index and the
        /// available size, which navigation and paging code feed back into GetVisibleRange.
        /// </summary>
        private class VisibleRange
        {
            private int _firstIndex;
            private int _lastIndex;
            private Size _childSize;

            public int GetFirstIndex()
            {
                return _firstIndex;
            }

            public void SetFirstIndex(int value)
            {
                _firstIndex = value;
            }

            public int GetLastIndex()
            {
                return _lastIndex;
            }

            public void SetLastIndex(int value)
            {
                _lastIndex = value;
            }

            public Size GetChildSize()
            {
                return _childSize;
            }

            public void SetChildSize(Size value)
            {
                _childSize = value;
            }
        }

        /// <summary>
        /// A mutable struct held in a non-readonly field, so code can assign
        /// _lastViewportInfo.Offset.X and .Y in place.
        /// </summary>
        private struct ScrollData
        {
            public Point Offset;
            public Size ViewportSize;
            public Size ExtentSize;
        }
    }
}
