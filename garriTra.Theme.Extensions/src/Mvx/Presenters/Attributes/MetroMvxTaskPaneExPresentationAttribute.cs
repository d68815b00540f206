/*
 * Describes how an Add-in Express PowerPoint task pane is presented and where its size and
 * position come from. TaskPaneExUiSettings is the JSON shape of a stored layout. The attribute's
 * Get methods read that layout from the configured settings store and key, and fall back to the
 * attribute's defaults when either is unset or the lookup yields null.
 */
using System.Configuration;
using AddinExpress.MSO;
using AddinExpress.PP;
using MvvmCross.Platforms.Wpf.Presenters.Attributes; 
using Newtonsoft.Json;

namespace garriTra.Theme.Extensions.Mvx.Presenters.Attributes
{
    public class TaskPaneExUiSettings
    {
        /// <summary>
        /// Parameterless construction gives a 300 by 300 pane docked on the right.
        /// </summary>
        public TaskPaneExUiSettings() : this(width: 300, height: 300, position:
             ADXPowerPointTaskPanePosition.ADXPowerPointTskPnPosRight)
        {
        }

        /// <summary>
        /// Json.NET uses this constructor when deserialising, matching stored JSON properties to
        /// these parameters by name.
        /// </summary>
        [JsonConstructor]
        public TaskPaneExUiSettings(int width, int height, ADXPowerPointTaskPanePosition position)
        {
            Width = width;
            Height = height;
            // A position of None becomes Right, so a stored {Position: None} still docks the pane
            // on the right.
            Position = position == ADXPowerPointTaskPanePosition.ADXPowerPointTskPnPosNone ? ADXPowerPointTaskPanePosition.ADXPowerPointTskPnPosRight : position;
            
        }

        public int Width { get; set; }

        public int Height { get; set; }
        public ADXPowerPointTaskPanePosition Position { get; set; }
    }

    public class MetroMvxTaskPaneExPresentationAttribute : MvxContentPresentationAttribute
    {
        public MetroMvxTaskPaneExPresentationAttribute()
        {
            Modal = true;
            DefaultPosition = ADXPowerPointTaskPanePosition.ADXPowerPointTskPnPosRight;
            DefaultWidth = 300;
            DefaultHeight = 300;
        }
        public bool Modal { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public ADXPowerPointTaskPanePosition DefaultPosition { get; set; }
        public ADXPowerPointAllowedDropPositions AllowedDropPositions { get; set; }
        public bool IsDragDropAllowed { get; set; }
        public ADXPowerPointSplitter Splitter { get; set; }
        public int SplitterSize { get; set; }
        public int DefaultWidth { get; set; }
        public int DefaultHeight { get; set; }
        public int MinimumWidth { get; set; }
        public int MinimumHeight { get; set; }


        public ApplicationSettingsBase SettingsBase { get; set; }

        public string SettingsKey { get; set; }


        public TaskPaneExUiSettings GetSettings()
        {
            // Both store and key must be set; otherwise null is returned and the getters below use
            // the defaults.
            if (SettingsBase != null && SettingsKey != null)
                return garriTra.Helpers.SettingsHelper.SettingsHelper.GetJsonSetting<TaskPaneExUiSettings>(SettingsBase, SettingsKey, false, null);
            else return null;
        }


        public ADXPowerPointTaskPanePosition GetPosition()
        {
            // Each getter does its own lookup. A stored width of 0 is kept as 0; only a null
            // setting falls back to the default.
            return GetSettings()?.Position ?? DefaultPosition;             
        }
        public int GetWidth()
        {
            return GetSettings()?.Width ?? DefaultWidth;
        }
        public int GetHeight()
        {
            return GetSettings()?.Height ?? DefaultHeight;
        }


    }
}
