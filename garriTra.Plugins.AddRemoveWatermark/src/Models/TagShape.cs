/*
 * A plain mutable holder linking a tag string to a PowerPoint slide and shape; the constructor
 * sets all three.
 */
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.AddRemoveWatermark.Models
{
    public class TagShape
    {
        public TagShape(string tag, Slide slide, Shape shape)
        {
            Tag = tag;
            Slide = slide;
            Shape = shape;
        }

        public string Tag { get; set; }

        public Slide Slide { get; set; }

        public Shape Shape { get; set; }
    }
}
