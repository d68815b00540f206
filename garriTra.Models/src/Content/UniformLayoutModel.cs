/*
 * Bindable layout of a uniform grid: column and row counts, per-item size, inner size, a border
 * flag, and the totals derived from them. Changing Columns, Rows, ItemWidth or ItemHeight
 * recomputes ItemsCount, TotalWidth or TotalHeight through their setters, so each dependent value
 * raises its own change notification.
 */
namespace garriTra.Models.Content
{
    using GalaSoft.MvvmLight;

    public class UniformLayoutModel : ViewModelBase
    {
        private int _columns;
        private double _innerHeight;
        private double _innerWidth;
        private bool _isBorderVisible;
        private double _itemHeight;
        private int _itemsCount;
        private double _itemWidth;
        private int _rows;
        private double _totalHeight;
        private double _totalWidth;

        /// <summary>
        /// Uses the item size as the inner size too.
        /// </summary>
        public UniformLayoutModel(int columns, int rows, double itemWidth, double itemHeight, bool isBorderVisible = true) : this(columns, rows, itemWidth, itemHeight, itemWidth, itemHeight, isBorderVisible)
        {

        }

        public UniformLayoutModel(int columns, int rows, double itemWidth, double itemHeight, double innerWidth, double innerHeight, bool isBorderVisible = true)
        {
            _columns = columns;
            _rows = rows;
            // The constructor writes fields directly, so no change notifications fire while the
            // object is built; for example, 3 columns and 2 rows give 6 items.
            _itemsCount = columns * rows;
            _itemWidth = itemWidth;
            _itemHeight = itemHeight;
            _innerWidth = innerWidth;
            _innerHeight = innerHeight;
            // With an item width of 120 and 3 columns, TotalWidth starts at 360.
            _totalWidth = itemWidth * columns;
            _totalHeight = itemHeight * rows;
            _isBorderVisible = isBorderVisible;
        }

        public int Columns
        {
            get => _columns;
            set
            {
                // Set returns false when the value is unchanged, and the derived values are then
                // left as they are.
                if (!Set(() => Columns, ref _columns, value))
                {
                    return;
                }

                // These are recomputed only after _columns is stored, since both helpers read
                // Columns.
                RaiseItemsCount();
                RaiseTotalWidth();
            }
        }

        public int Rows
        {
            get => _rows;
            set
            {
                if (!Set(() => Rows, ref _rows, value))
                {
                    return;
                }

                RaiseItemsCount();
                RaiseTotalHeight();
            }
        }

        /// <summary>
        /// Has a public setter, so it can be set apart from Columns × Rows; the next change to
        /// Columns or Rows overwrites it.
        /// </summary>
        public int ItemsCount
        {
            get => _itemsCount;
            set => Set(() => ItemsCount, ref _itemsCount, value);
        }

        public double ItemWidth
        {
            get => _itemWidth;
            set
            {
                if (Set(() => ItemWidth, ref _itemWidth, value))
                {
                    RaiseTotalWidth();
                }
            }
        }

        public double ItemHeight
        {
            get => _itemHeight;
            set
            {
                if (Set(() => ItemHeight, ref _itemHeight, value))
                {
                    RaiseTotalHeight();
                }
            }
        }

        /// <summary>
        /// InnerWidth and InnerHeight feed no derived value.
        /// </summary>
        public double InnerWidth
        {
            get => _innerWidth;
            set => Set(() => InnerWidth, ref _innerWidth, value);
        }

        public double InnerHeight
        {
            get => _innerHeight;
            set => Set(() => InnerHeight, ref _innerHeight, value);
        }

        public double TotalWidth
        {
            get => _totalWidth;
            set => Set(() => TotalWidth, ref _totalWidth, value);
        }

        public double TotalHeight
        {
            get => _totalHeight;
            set => Set(() => TotalHeight, ref _totalHeight, value);
        }

        public bool IsBorderVisible
        {
            get => _isBorderVisible;
            set => Set(() => IsBorderVisible, ref _isBorderVisible, value);
        }

        void RaiseItemsCount()
        {
            ItemsCount = Columns * Rows;
        }

        void RaiseTotalWidth()
        {
            // For example, raising ItemWidth from 100 to 150 with 4 columns moves TotalWidth from
            // 400 to 600.
            TotalWidth = ItemWidth * Columns;
        }

        void RaiseTotalHeight()
        {
            TotalHeight =  ItemHeight * Rows;
        }
    }
}
