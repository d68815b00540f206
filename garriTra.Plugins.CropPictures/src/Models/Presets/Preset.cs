/*
 * Base type for crop presets. Each preset has a kind and a lock flag fixed at construction, and
 * RefreshSettings updates the user's crop settings from the selected shapes.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.CropPictures.Models.Presets
{
    public abstract class Preset
    {
        protected Preset(PresetKind kind, bool isLocked)
        {
            Kind = kind;
            IsLocked = isLocked;
        }

        public PresetKind Kind { get; }

        public bool IsLocked { get; }

        public abstract void RefreshSettings(ShapeRange shapeRange, UserSettings setting, bool isLocked = false);
    }
}
