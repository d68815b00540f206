using Microsoft.Office.Core;
using Newtonsoft.Json;

namespace garriTra.Models.Plugin
{
    /// <summary>
    /// Represents the default settings for creating the task pane.
    /// </summary>
    public class TaskPaneSettings
    {
        /// <summary>
        /// Built by the parameterized constructor, so its fields take the optional parameter
        /// values below.
        /// </summary>
        public static readonly TaskPaneSettings Default = new TaskPaneSettings(MsoCTPDockPosition.msoCTPDockPositionRight);

        private readonly MsoCTPDockPosition dockPosition;

        private readonly MsoCTPDockPositionRestrict dockPositionRestrict;

        private readonly int height;

        private readonly int width;

        public TaskPaneSettings()
        {
        }

        /// <summary>
        /// Json.NET calls this constructor, matching parameter names to JSON property names,
        /// because the readonly fields have no setters to fill. In code, omitted arguments give a
        /// pane docked right, with no docking restriction, 300 wide and 600 high.
        /// </summary>
        [JsonConstructor]
        public TaskPaneSettings(
            MsoCTPDockPosition dockPosition = MsoCTPDockPosition.msoCTPDockPositionRight, 
            MsoCTPDockPositionRestrict dockPositionRestrict = MsoCTPDockPositionRestrict.msoCTPDockPositionRestrictNone,
            int width = 300,
            int height = 600)
        {            
            this.dockPosition = dockPosition;
            this.dockPositionRestrict = dockPositionRestrict;
            this.width = width;
            this.height = height;
        }

        #region Public Properties

        /// <summary>
        /// Gets the dock position.
        /// </summary>
        public MsoCTPDockPosition DockPosition
        {
            get { return dockPosition; }
        }

        /// <summary>
        /// Gets the dock position restrict.
        /// </summary>
        public MsoCTPDockPositionRestrict DockPositionRestrict
        {
            get { return dockPositionRestrict; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public int Height
        {
            get { return height; }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public int Width
        {
            get { return width; }
        }

        #endregion Public Properties
    }
}
