/*
 * Smart diagram model holding observable collections of properties and bindings, so views can
 * react when items are added or removed.
 */
using System.Collections.ObjectModel;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface ISmartDiagramModel
    {
        ObservableCollection<IProperty> Properties { get; }
        ObservableCollection<IBinding> Bindings { get; }
    }
}
