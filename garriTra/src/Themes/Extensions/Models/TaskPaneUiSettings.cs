/*
 * Task pane dock position and size, built from JSON with defaults for any missing value.
 */
using AddinExpress.MSO;
using Newtonsoft.Json;

namespace garriTra.Themes.Extensions.Models
{
    public class TaskPaneUiSettings
    {
        private ADXCTPDockPosition _position;
        private int _width;
        private int _height;

        /// <summary>
        /// Json.NET passes null for absent properties, so each one falls back to a default. For
        /// example, JSON with only a width of 250 yields right docking, width 250 and height 300.
        /// </summary>
        [JsonConstructor()]
        public TaskPaneUiSettings(ADXCTPDockPosition? dockPosition, int? width, int? height)
        {
            this.Position = dockPosition ?? ADXCTPDockPosition.ctpDockPositionRight;
            this.Width = width ?? 300;
            this.Height = height ?? 300;
        }

        public ADXCTPDockPosition Position { get => this._position; set => this._position = value; }

        public int Width { get => this._width; set => this._width = value; }

        public int Height { get => this._height; set => this._height = value; }
    }
}
