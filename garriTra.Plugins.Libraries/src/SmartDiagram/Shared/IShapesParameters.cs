/*
 * Parameters that target shapes by name through an observable list of names.
 */
using System.Collections.ObjectModel;

namespace garriTra.Plugins.SmartDiagram.Shared
{
    public interface IShapesParameters : IParameters
    {
        ObservableCollection<string> ShapeNames { get; }
    }
}
