// Stand-in for Microsoft.Office.Interop.PowerPoint (PowerPoint's interop assembly): picture format,
// shadow, text effect, nodes and the old animation settings, as this tree uses them.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    /// <summary>
    /// Declares picture, shadow, text effect, node and old animation formats as plain interfaces.
    /// Unlike the interop assembly's, they carry no ComImport or Guid attribute, so a live
    /// PowerPoint object cannot be cast to them.
    /// </summary>
    public interface PictureFormat
    {
        float CropLeft { get; set; }
        float CropTop { get; set; }
        float CropRight { get; set; }
        float CropBottom { get; set; }
        Crop Crop { get; }
        float Brightness { get; set; }
        float Contrast { get; set; }
        int TransparencyColor { get; set; }
        MsoTriState TransparentBackground { get; set; }
        void CropToFit();
        void IncrementBrightness(float Increment);
        void IncrementContrast(float Increment);
    }

    public interface ShadowFormat
    {
        MsoTriState Visible { get; set; }
        ColorFormat ForeColor { get; }
        float OffsetX { get; set; }
        float OffsetY { get; set; }
        float Transparency { get; set; }
        float Size { get; set; }
        float Blur { get; set; }
    }

    public interface TextEffectFormat
    {
        MsoPresetTextEffectShape PresetShape { get; set; }
        string Text { get; set; }
        string FontName { get; set; }
        float FontSize { get; set; }
    }

    public interface ShapeNodes : IEnumerable
    {
        int Count { get; }
        ShapeNode Item(object Index);
        void Insert(int Index, MsoSegmentType SegmentType, MsoEditingType EditingType, float X1, float Y1, float X2 = 0, float Y2 = 0, float X3 = 0, float Y3 = 0);
        void Delete(int Index);
    }

    public interface ShapeNode
    {
        MsoEditingType EditingType { get; }
        MsoSegmentType SegmentType { get; }
        object Points { get; }
    }

    public interface AnimationSettings
    {
        MsoTriState Animate { get; set; }
        int AnimationOrder { get; set; }
        PpEntryEffect EntryEffect { get; set; }
    }
}
