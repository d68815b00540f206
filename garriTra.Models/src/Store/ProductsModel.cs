using System.Collections.ObjectModel;
using GalaSoft.MvvmLight;
using garriTra.Helpers;
using Newtonsoft.Json;

namespace garriTra.Models.Store
{
    /// <summary>
    /// 产品集合
    /// </summary>
    public class ProductsModel : ViewModelBase
    {
        /// <summary>
        /// 产品列表
        /// </summary>
        public ObservableCollection<ProductModel> List { get; set; } 
    }
}
