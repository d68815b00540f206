/*
 * A named group of selector items kept in a Telerik observable collection for binding.
 */
using Telerik.Windows.Data;

namespace garriTra.Models.Session.Content
{
    public interface ISelectorGroup : INameWithId
    {
        RadObservableCollection<ISelectorItem> Items { get; }
    }
}
