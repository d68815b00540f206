/*
 * Carries a settable list of items in Items together with an integer Total.
 */
namespace garriTra.Models.Content
{
    /// <summary>
    /// 查询结果
    /// </summary>
    public class ItemsResponseModel
    {
        public ItemsModel Items { get; set; }

        public int Total { get; set; }
    }
}
