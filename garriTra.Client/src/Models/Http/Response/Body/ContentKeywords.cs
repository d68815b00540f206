/*
 * Keyword list for content; the constructor stores the given collection itself as Items, so later
 * changes to that collection show through Items.
 */
namespace garriTra.Client.Models.Http.Response.Body
{
    using garriTra.Models.Session.Content;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public class ContentKeywords : IContentKeywords
    {
        public ContentKeywords(ObservableCollection<string> items)
        {
            Items = items;
        }

        public IEnumerable<string> Items { get; }
    }
}
