/*
 * Keeps the shape names as an ObservableCollection copied from the given list, so later changes to
 * that list are not seen; a null list throws.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using garriTra.Plugins.SmartDiagram.Shared;

namespace garriTra.Plugins.Libraries.Models.SmartDiagram
{
    public class ShapesParameters : IShapesParameters
    {
        private readonly ObservableCollection<string> _shapeNames;
        public ObservableCollection<string> ShapeNames => _shapeNames;

        public ShapesParameters(List<string> shapeNames)
        {
            _shapeNames = new ObservableCollection<string>(shapeNames);
        }
    }
}
