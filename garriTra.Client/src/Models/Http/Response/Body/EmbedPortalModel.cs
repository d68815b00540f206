/*
 * Embed portal layout with one main item and a list of menu items, deserialized into concrete
 * EmbedItemModel values and exposed through IEmbedItemModel.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class EmbedPortalModel : IEmbedPortalModel
    {
        [JsonConstructor]
        public EmbedPortalModel(EmbedItemModel main, List<EmbedItemModel> menus)
        {
            Main = main;
            Menus = menus;
        }

        public IEmbedItemModel Main { get; }
        public IEnumerable<IEmbedItemModel> Menus { get; }
    }
}
