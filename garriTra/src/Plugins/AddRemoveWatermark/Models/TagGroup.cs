using MvvmCross.ViewModels;
using System.Windows.Media;


namespace garriTra.Plugins.AddRemoveWatermark.Models
{
    /// <summary>
    /// One selectable watermark tag with its preview; IsChecked raises change notification, while
    /// Tag and Image are fixed at construction.
    /// </summary>
    public class TagGroup : MvxNotifyPropertyChanged
    {
        #region 属性

        public string Tag => tag;
        public ImageSource Image => image;

        public bool IsChecked
        {
            get { return isChecked; }
            set { SetProperty(ref isChecked, value); }
        }

        #endregion


        #region 字段

        private bool isChecked = false;
        private readonly string tag;
        private readonly ImageSource image;

        #endregion


        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="tag"></param>    
        /// <param name="image"></param>
        public TagGroup(string tag, ImageSource image, bool isChecked = false)
        {
            this.tag = tag;
            this.image = image;
            // Goes through the setter, so the initial value uses the same notification path as
            // later changes.
            this.IsChecked = isChecked;
        }

        #endregion

    }
}
