/*
 * Immutable dock position and size for a task pane. The parameterless constructor defaults to
 * right docking at 300 by 300. JsonConstructor makes Json.NET build instances through the
 * three-argument constructor, because the read-only fields have no setters.
 */
using AddinExpress.MSO;
using Newtonsoft.Json;

namespace garriTra.Theme.Extensions.Models
{
    public class TaskPaneUiSettings
    {
        private readonly ADXCTPDockPosition _dockPosition;
        private readonly int _width;
        private readonly int _height;

        public TaskPaneUiSettings() : this(ADXCTPDockPosition.ctpDockPositionRight, 300, 300)
        {

        }

        [JsonConstructor]
        public TaskPaneUiSettings(ADXCTPDockPosition dockPosition, int width, int height)
        {
            _dockPosition = dockPosition;
            _width = width;
            _height = height;
        }

        public ADXCTPDockPosition DockPosition => _dockPosition;
        public int Width => _width;
        public int Height => _height;
    }
}
