using AddinExpress.MSO;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Represents the UI settings of a <see cref="CustomTaskPane"/>.
    /// </summary>
    public class TaskPaneUiSettings
    {
        private readonly ADXCTPDockPosition _dockPosition;
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// Defaults for a pane with no saved settings: docked right, 300 by 300.
        /// </summary>
        public TaskPaneUiSettings()
            : this(ADXCTPDockPosition.ctpDockPositionRight, 300, 300)
        {
        }

        /// <summary>
        /// Json.NET builds the object through this constructor, since the properties are read-only.
        /// Parameter names must match the serialized property names, or those values fall back to
        /// their defaults.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public TaskPaneUiSettings(ADXCTPDockPosition dockPosition, int width, int height)
        {
            _dockPosition = dockPosition;
            _width = width;
            _height = height;
        }

        /// <summary>
        /// Represents the dock position of the <see cref="CustomTaskPane"/>.
        /// </summary>
        public ADXCTPDockPosition DockPosition
        {
            get { return _dockPosition; }
        }

        /// <summary>
        /// Represents the width of the <see cref="CustomTaskPane"/>.
        /// </summary>
        public int Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Represents the height of the <see cref="CustomTaskPane"/>.
        /// </summary>
        public int Height
        {
            get { return _height; }
        }
    }
}
