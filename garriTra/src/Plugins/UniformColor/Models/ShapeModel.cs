/*
 * Holds a PowerPoint shape together with a parent object, key and name supplied by the caller. The
 * shape name is read once in the constructor, so InstanceName keeps that value even if the shape
 * is renamed later.
 */
using Shape = Microsoft.Office.Interop.PowerPoint.Shape;

namespace garriTra.Plugins.UniformColor.Models
{
    public class ShapeModel
    {
        private readonly Shape _instance;

        private readonly string _instanceName;

        private readonly object _parent;

        private readonly string _parentKey;

        private readonly string _parentName;

        public ShapeModel(Shape instance, object parent, string parentKey, string parentName)
        {
            _instance = instance;
            // A null shape throws here.
            _instanceName = instance.Name;
            _parent = parent;
            _parentKey = parentKey;
            _parentName = parentName;
        }

        public Shape Instance => _instance;
        public string InstanceName => _instanceName;
        public object Parent => _parent;
        public string ParentKey => _parentKey;
        public string ParentName => _parentName;
    }
}
