/*
 * Content filter groups deserialized as a list of SelectorItem values and passed to the
 * SelectorGroups base constructor.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class ContentFiltersModel : SelectorGroups, garriTra.Models.Session.Content.IContentFilters
    {
        [JsonConstructor]
        public ContentFiltersModel(List<SelectorItem> items) : base(items)
        {
        }
    }
}
