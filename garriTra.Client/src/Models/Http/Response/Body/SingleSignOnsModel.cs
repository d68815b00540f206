/*
 * Response wrapper holding single sign-on entries in an ObservableCollection, so bindings see
 * items being added and removed. The collection is stored as given, without a null check.
 */
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class SingleSignOnsModel
    {
        private readonly ObservableCollection<SingleSignOnModel> items;


        [JsonConstructor]
        public SingleSignOnsModel(ObservableCollection<SingleSignOnModel> items)
        {
            this.items = items;
        }

        public ObservableCollection<SingleSignOnModel> Items => items;
    }
}
