/*
 * Root model that holds observable collections of properties and of bindings.
 */
using Telerik.Windows.Data;

namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface ISmartDiagramModel
    {
        RadObservableCollection<IProperty> Properties { get; }

        RadObservableCollection<IBinding> Bindings { get; }
    }
}
