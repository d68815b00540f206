/*
 * Holds a fixed grid description: column and row counts, each cell's size and margin, and the size
 * and margin of an element inside the cell. The constructor fixes every value, including two that
 * are derived. Each cell's size is padded by its margin, and the grid's cell count and total size
 * come from that padded size. The inner size and margin are stored as given and play no part in
 * the totals. All properties are read-only, so a layout change means building a new instance.
 */
using System.Runtime.CompilerServices;
using System.Windows;

namespace garriTra.Plugins.Libraries.Models
{
    /// <summary>
    ///     定义一个等分网格布局模型
    /// </summary>
    public class UniformLayoutModel
    {
        private readonly int _columns;
        private readonly int _rows;
        private readonly Size _itemSize;
        private readonly Thickness _itemMargin;
        private readonly Size _innerSize;
        private readonly Thickness _innerMargin;
        private readonly int _totalCount;
        private readonly Size _totalSize;

        /// <summary>
        ///     等分一个布局的构造函数的
        /// </summary>
        /// <param name="columns">列数</param>
        /// <param name="rows">行数</param>
        /// <param name="itemSize">网格元素尺寸</param>
        /// <param name="itemMargin">网格元素边距</param>
        /// <param name="innerSize">网格元素内元素的尺寸</param>
        /// <param name="innerMargin">网格元素内元素的边距</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UniformLayoutModel(int columns, int rows, Size itemSize, Thickness itemMargin, Size innerSize, Thickness innerMargin)
        {
            _columns = columns;
            _rows = rows;
            // The stored cell size includes the left/right and top/bottom margins. For example, a
            // 100×80 item with a margin of 5 on every side becomes 110×90.
            _itemSize = new Size(itemSize.Width + itemMargin.Left + itemMargin.Right, itemSize.Height + itemMargin.Top + itemMargin.Bottom);
            _itemMargin = itemMargin;
            _innerSize = innerSize;
            _innerMargin = innerMargin;
            // This reads the properties, not the parameters, so _columns, _rows and _itemSize must
            // be assigned before these two lines or the totals would use zeros.
            _totalCount = Columns * Rows;
            // For example, 4 columns and 3 rows of 110×90 cells give a total of 440×270 and a
            // TotalCount of 12.
            _totalSize = new Size(ItemSize.Width * Columns, ItemSize.Height * Rows);
        }

        /// <summary>
        ///     列数
        /// </summary>
        public int Columns
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _columns; }
        }

        /// <summary>
        ///     行数
        /// </summary>
        public int Rows
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _rows; }
        }

        /// <summary>
        ///     元素尺寸
        /// </summary>
        public Size ItemSize
        {
            // Returns the margin-inclusive size from the constructor, not the itemSize argument.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _itemSize; }
        }

        /// <summary>
        ///     元素外边距
        /// </summary>
        public Thickness ItemMargin
        {
            // This margin is already counted in ItemSize and TotalSize, so adding it again would
            // double it.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _itemMargin; }
        }

        /// <summary>
        ///     内部元素尺寸
        /// </summary>
        public Size InnerSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerSize; }
        }

        /// <summary>
        ///     内部元素边距
        /// </summary>
        public Thickness InnerMargin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _innerMargin; }
        }

        /// <summary>
        ///     总计个数
        /// </summary>
        public int TotalCount
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _totalCount; }
        }

        /// <summary>
        ///     元素总尺寸
        /// </summary>
        public Size TotalSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _totalSize; }
        }
    }
}
