/*
 * Captures a shape outline from either the PowerPoint or the Office Core line interop type: back
 * and fore colors are wrapped in ColorFormat and visibility is read once in the constructor, and
 * the source object is kept as Instance.
 */
using Microsoft.Office.Core;

namespace garriTra.Plugins.UniformColor.Models
{
    // 描边
    // 关注线条的边框颜色
    // 描边色
    public class LineFormat
    {
        private readonly ColorFormat _backColor;

        private readonly ColorFormat _foreColor;
        /// <summary>
        /// Typed as object so one field can hold either interop line type; callers must check its
        /// type before casting it.
        /// </summary>
        private readonly object        _internalObject;


        public LineFormat(Microsoft.Office.Interop.PowerPoint.LineFormat lineFormat)
        {
            _internalObject = lineFormat;
            _backColor = new ColorFormat(lineFormat.BackColor);
            _foreColor = new ColorFormat(lineFormat.ForeColor);
            Visible = lineFormat.Visible;
        }

        public LineFormat(
                Microsoft.Office.Core.LineFormat lineFormat
            )
        {
            _internalObject = lineFormat;
            _backColor = new ColorFormat(lineFormat.BackColor);
            _foreColor = new ColorFormat(lineFormat.ForeColor);
            Visible = lineFormat.Visible;
        }

        public object Instance => _internalObject; // 对象实例
        public ColorFormat BackColor => _backColor; // 背景色
        public ColorFormat ForeColor => _foreColor; // 前景色
        public MsoTriState Visible { get; }
    }
}
