/*
 * Immutable tree node for a selector, holding an id, a name, an optional icon and optional child
 * items of the same type, all read from JSON.
 */
using garriTra.Models.Session;
using garriTra.Models.Session.Content;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace garriTra.Client.Models.Http.Response.Body
{
    public class SelectorItem: ISelectorItem
    {
        [JsonConstructor]
        public SelectorItem(string id, string name, UrlIconModel icon = null, List<SelectorItem> items = null)
        {
            Id = id;
            Name = name;
            Icon = icon;
            // Children default to null, not empty, so code that reads Items must handle null at
            // leaf nodes.
            Items = items;
        }

        public string Id { get; }

        public string Name { get; }

        public IUrlIcon Icon { get; }

        public IEnumerable<ISelectorItem> Items { get; }
    }
}
