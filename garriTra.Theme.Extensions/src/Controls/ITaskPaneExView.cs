namespace garriTra.Theme.Extensions.Controls
{
    /// <summary>
    /// The pane class that the PowerPoint task panes manager creates for every presented
    /// task pane (its name is set on each collection item); the host finds its view model
    /// through the item's Tag.
    /// </summary>
    public class ITaskPaneExView : AbstractControlHostEx
    {
    }
}
