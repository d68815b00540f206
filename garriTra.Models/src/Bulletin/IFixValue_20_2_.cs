using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace garriTra.Models.Bulletin
{
    /// <summary>
    /// Item list bound to the interface. The List and IEnumerable constructors copy the given items
    /// into the new collection, so later changes to the source are not seen.
    /// </summary>
    public class ItemsModel : ObservableCollection<ItemModel>
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public ItemsModel() : base() { }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ItemsModel(List<ItemModel> list) : base(list) { }

        /// <summary>
        /// 构造方法
        /// </summary>
        public ItemsModel(IEnumerable<ItemModel> collection) : base(collection) { }
    }

    /// <summary>
    /// 响应模型
    /// </summary>
    public class ItemsResponseModel
    {
        /// <summary>
        /// _items
        /// </summary>
        private readonly ItemsModel _items;
        /// <summary>
        /// Items
        /// </summary>
        public ItemsModel Items => _items;
        /// <summary>
        /// _total
        /// </summary>
        private readonly int _total;
        /// <summary>
        /// Total
        /// </summary>
        public int Total => _total;

        /// <summary>
        /// 构造方法
        /// </summary>
        public ItemsResponseModel(ItemsModel items, int total) : base()
        {
            // Both values are kept as given. Items may be null, and Total is the service's full
            // count, which can exceed Items.Count when only one page is loaded.
            _items = items;
            // Total is not checked against Items, so a zero or negative value passes through
            // unchanged.
            _total = total;
        }
    }

    /// <summary>
    /// 搜索请求模型
    /// </summary>
    public class SearchRequestModel
    {
        /// <summary>
        /// TagId
        /// </summary>
        private int? _tagId;
        /// <summary>
        /// TagId
        /// </summary>
        public int? TagId { get => _tagId; set => _tagId = value; }

        /// <summary>
        /// 起始索引
        /// </summary>
        private int _offset;
        /// <summary>
        /// 起始索引
        /// </summary>
        public int Start { get => _offset; set => _offset = value; }

        /// <summary>
        /// 加载数量
        /// </summary>
        private int _size;
        /// <summary>
        /// 加载数量
        /// </summary>
        public int Size { get => _size; set => _size = value; }
    }
}
