/*
 * Parameters that apply to a set of shapes named in a Telerik observable collection.
 */
using Telerik.Windows.Data;

namespace garriTra.Plugins.SmartDiagram.Models
{
    public interface IShapesParameters : IParameters
    {
        RadObservableCollection<string> ShapeNames { get; }
    }
}
