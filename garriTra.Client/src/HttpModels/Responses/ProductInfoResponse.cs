/*
 * Specializes the NormalHttpRespone wrapper so its overridden Response property carries a single
 * ProductModel.
 */
using garriTra.Models.Extensions;
using garriTra.Models.Store;

namespace garriTra.Client.HttpModels.Responses
{
    public class ProductInfoResponse : NormalHttpRespone<ProductModel>
    {
        public override ProductModel Response { get; set; }
    }
}
