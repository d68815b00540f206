/*
 * Content groups deserialized as a SelectorItem list and passed to the SelectorGroups base; this
 * class adds no state of its own.
 */
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    using System.Collections.Generic;

    public class ContentGroupsModel : SelectorGroups, garriTra.Models.Session.Content.IContentGroups
    {
        [JsonConstructor]
        public ContentGroupsModel(List<SelectorItem> items) : base(items)
        {
        }
    }
}
