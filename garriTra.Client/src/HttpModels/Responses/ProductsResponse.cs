/*
 * Specializes the NormalHttpRespone wrapper so its overridden, settable Response property holds a
 * ProductsModel.
 */
using garriTra.Models.Extensions;
using garriTra.Models.Store;

namespace garriTra.Client.HttpModels.Responses
{
    public class ProductsResponse : NormalHttpRespone<ProductsModel>
    {
        public override ProductsModel Response { get; set; }
    }
}
