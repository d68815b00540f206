namespace garriTra.Client.Models.Http.Response.Body
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// Tags response; the item list goes straight to the SelectorGroups base.
    /// </summary>
    public class ContentTagsModel : SelectorGroups, garriTra.Models.Session.Content.IContentTags
    {
        [JsonConstructor]
        public ContentTagsModel(List<SelectorItem> items) : base(items)
        {
        }
    }
}
