/*
 * Ideas page with a section title; Json.NET binds constructor parameters by name, so their
 * differing order from the base constructor is harmless.
 */
using Newtonsoft.Json;
using System.Collections.ObjectModel;

#region

using garriTra.Models.Session.Content;

#endregion

namespace garriTra.Plugins.WebsiteLibrary.Models
{
    public class SectionIdeasModel : IdeasModel, ISectionIdeas
    {
        [JsonConstructor]
        public SectionIdeasModel(int total, ObservableCollection<IdeaModel> items, string title,
            NoMoreContentModel noMore, EmptyContentModel empty) : base(items, total, noMore, empty)
        {
            Title = title;
        }

        public string Title { get; }
    }
}
