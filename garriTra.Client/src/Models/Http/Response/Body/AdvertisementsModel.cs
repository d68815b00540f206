/*
 * Wraps a deserialized set of advertisements and exposes them as interface items.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using Newtonsoft.Json;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class AdvertisementsModel : garriTra.Models.Session.IAdvertisements
    {
        /// <summary>
        /// The concrete element type tells the deserializer what to build; Items holds this same
        /// collection instance.
        /// </summary>
        [JsonConstructorAttribute]
        public AdvertisementsModel(ObservableCollection<AdvertisementModel> items)
        {
            Items = items;
        }

        public IEnumerable<garriTra.Models.Session.IAdvertisement> Items { get; }
    }
}
