/*
 * Holds an observable list of bulletin tag models, exposed under the name Type.
 */
using System.Collections.ObjectModel;
using garriTra.Models.Bulletin;

namespace garriTra.Client.Web
{
    public class BulletinTags
    {
        /// <summary>
        /// 图片类型列表
        /// </summary>
        public ObservableCollection<TagModel> Type { get; set; }

    }
}
