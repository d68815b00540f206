using System.Collections.Generic;
using System.ComponentModel;

namespace garriTra.Models.Session
{
    /// <summary>
    /// Raises change notifications so selection and quantity edits refresh bound views.
    /// </summary>
    public interface IProduct : INotifyPropertyChanged
    {
        /// <summary>
        /// Id
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Discount
        /// </summary>
        IDiscount Discount { get; }

        /// <summary>
        /// Original price
        /// </summary>
        double OriginalPrice { get; }

        /// <summary>
        /// Current price
        /// </summary>
        double CurrentPrice { get; }

        /// <summary>
        /// Currency
        /// </summary>
        string Currency { get; }

        /// <summary>
        /// Title
        /// </summary>
        string Title { get; }

        /// <summary>
        /// Description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Tip
        /// </summary>
        string Tip { get; }

        /// <summary>
        /// Logo
        /// </summary>
        string Logo { get; }

        /// <summary>
        /// Duration
        /// </summary>
        int Duration { get; }

        /// <summary>
        /// Period
        /// 
        ///  - second
        ///  - minute
        ///  - hour
        ///  - day
        ///  - week
        ///  - month
        ///  - quarter
        ///  - year
        /// </summary>
        string Period { get; }

        /// <summary>
        /// QuantityRange
        /// </summary>
        IEnumerable<int> QuantityRange { get; }

        /// <summary>
        /// More link
        /// </summary>
        string MoreLink { get; }

        /// <summary>
        /// Selected quantity
        /// </summary>
        int SelectedQuantity { get; set; }

        /// <summary>
        /// Selected
        /// </summary>
        bool IsSelected { get; set; }
    }
}
