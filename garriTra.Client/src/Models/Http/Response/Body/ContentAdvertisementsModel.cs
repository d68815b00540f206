/*
 * Holds deserialized content advertisements as an interface list.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using System.Collections.Generic;
    using System.Linq;
    using garriTra.Models.Session;
    using Newtonsoft.Json;

    public class ContentAdvertisementsModel : IContentAdvertisements
    {
        [JsonConstructorAttribute]
        public ContentAdvertisementsModel(List<ContentAdvertisementModel> items)
        {
            // OfType drops null elements and ToList builds a new list, so Items is separate from
            // the passed list; a null argument throws.
            Items = items.OfType<IContentAdvertisement>().ToList();
        }

        public IList<IContentAdvertisement> Items { get; }
    }
}
