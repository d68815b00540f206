/*
 * Captures a shape fill from either the PowerPoint or the Office Core interop type behind one
 * read-only surface: back and fore colors, gradient stops, visibility and fill type are all read
 * once in the constructor. Both constructors take the same steps, so callers need not know which
 * interop type the fill came from.
 */
using Microsoft.Office.Core;

namespace garriTra.Plugins.UniformColor.Models
{
    public class FillFormat
    {
        private readonly ColorFormat _backColor;

        private readonly ColorFormat _foreColor;

        private readonly MsoFillType _fillType;


        public FillFormat(
                Microsoft.Office.Interop.PowerPoint.FillFormat fillFormat
            )
        {
            // Each color is wrapped in ColorFormat once here, so BackColor and ForeColor return
            // that same wrapper on every get.
            _backColor = new ColorFormat(fillFormat.BackColor);
            _foreColor = new ColorFormat(fillFormat.ForeColor);
            GradientStops = fillFormat.GradientStops;
            Visible = fillFormat.Visible;
            _fillType = fillFormat.Type;
        }

        public FillFormat(
                Microsoft.Office.Core.FillFormat fillFormat
            )
        {
            _backColor = new ColorFormat(fillFormat.BackColor);
            _foreColor = new ColorFormat(fillFormat.ForeColor);
            GradientStops = fillFormat.GradientStops;
            Visible = fillFormat.Visible;
            _fillType = fillFormat.Type;
        }

        public ColorFormat BackColor => _backColor; // 背景色

        public ColorFormat ForeColor => _foreColor; // 前景色
        public GradientStops GradientStops { get; } // 渐变色 
        public MsoTriState Visible { get; }
        public MsoFillType Type
        {
            get
            {
                return _fillType;
            }
        }
    }
}
