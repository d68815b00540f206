/*
 * Holds one positioning strategy for each PositionMode and snaps a shape selection to the band
 * between slide guide lines. SetLines has to run before Apply, because GetTargetRect indexes the
 * line lists it fills. SetLines gathers guide positions from the presentation, layout and master,
 * adds the slide edges, and stores each axis sorted without duplicates. Apply measures the
 * selection's bounding rectangle and asks the strategy for a reference point. It then finds the
 * pair of lines on each side of that point on both axes and passes the resulting rectangle to the
 * strategy, which moves or resizes the shapes.
 */
using garriTra.Helpers.SlideHelper;
using garriTra.Helpers.ShapesHelper;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    /// <summary>
    /// 位置管理
    /// </summary>
    public class PositionShapesManager
    {
        /// <summary>
        /// 位置管理定义集合
        /// </summary>
        private readonly List<PositionShapeBase> _manager;
        /// <summary>
        /// Holds x positions from vertical guides plus 0 and the slide width. _slideTopLines holds
        /// the matching y positions.
        /// </summary>
        private List<double> _slideLeftLines;
        private List<double> _slideTopLines;

        /// <summary>
        /// 位置管理
        /// </summary>
        public PositionShapesManager()
        {
            this._slideLeftLines = new List<double>();
            this._slideTopLines = new List<double>();
            // Apply takes the first strategy whose Mode matches, so any later entry with the same
            // mode would never be used.
            this._manager = new List<PositionShapeBase>(9)
            {
                new PositionShapeLeft(),
                new PositionShapeCenter(),
                new PositionShapeRight(),
                new PositionShapeTop(),
                new PositionShapeMiddle(),
                new PositionShapeBottom(),
                new PositionShapeHorizontal(),
                new PositionShapeVertical(),
                new PositionShapeBoth()
            };
        }

        public void SetLines(Presentation presentation, object slide)
        {
            var h = new List<double>();
            var v = new List<double>();

            var guideLines = GetGuideLines(presentation, slide);

            // Vertical guides mark x positions, so they go into h. Horizontal guides give the y
            // positions in v.
            h.AddRange(guideLines.Where(guide => guide.Orientation == PpGuideOrientation.ppVerticalGuide)
                                 .Select(guide => (double)guide.Position));
            v.AddRange(guideLines.Where(guide => guide.Orientation == PpGuideOrientation.ppHorizontalGuide)
                                 .Select(guide => (double)guide.Position));

            var rect = new Rect(presentation.GetSlideSize());
            // The slide edges give at least two lines per axis when the slide has a size. This
            // keeps index - 1 in range in GetTargetRect.
            h.AddRange(new[] { 0, rect.Width });
            v.AddRange(new[] { 0, rect.Height });

            // Guides from the presentation, layout and master can share a position. Distinct
            // removes repeats so neighbouring lines form real bands, and the sort order is
            // required by the index searches.
            h = h.Distinct()
                       .OrderBy(d => d)
                       .ToList();

            v = v.Distinct()
                 .OrderBy(d => d)
                 .ToList();

            this._slideLeftLines = h;
            this._slideTopLines = v;
        }

        /// <summary>
        /// 应用当前位置管理
        /// </summary>
        /// <param name="shapeRange"></param>
        /// <param name="mode"></param>
        public void Apply(ShapeRange shapeRange, PositionMode mode)
        {
            // A mode with no strategy leaves the shapes untouched.
            var manager = this._manager.FirstOrDefault(item => item.Mode == mode);
            if (manager == null)
            {
                return;
            }

            var source = shapeRange.GetRect();
            var sourcePoint = manager.GetSourcePoint(source);
            var targetRect = GetTargetRect(this._slideLeftLines, this._slideTopLines, mode, sourcePoint);
            manager.ApplyTargetRect(shapeRange, source, targetRect);
        }

        /// <summary>
        /// 获取页面上的辅助线
        /// </summary>
        /// <param name="presentation">演示文稿</param>
        /// <param name="slide">页面实例</param>
        /// <returns></returns>
        private static List<Guide> GetGuideLines(Presentation presentation, object slide)
        {
            // 获取辅助线
            var guides = new List<Guides>
            {
                presentation.Guides,
            };

            // A slide adds its layout's and its master's guides, and a layout adds its own and its
            // master's. A master adds only its own. Any other object gets the presentation guides
            // alone.
            if (slide is Slide currentSlide)
            {
                guides.Add(currentSlide.CustomLayout.Guides);
                guides.Add(currentSlide.Design.SlideMaster.Guides);
            }
            else if (slide is CustomLayout customLayout)
            {
                guides.Add(customLayout.Guides);
                guides.Add(customLayout.Design.SlideMaster.Guides);
            }
            else if (slide is Master master)
            {
                guides.Add(master.Guides);
            }

            return guides.SelectMany(s => s.OfType<Guide>()).ToList();
        }

        private static Rect GetTargetRect(List<double> slideLeftLines, List<double> slideTopLines, PositionMode mode, Point point)
        {
            var pp = new PositionParam()
            {
                PositionMode = mode
            };

            var leftIndex = GetTargetPosition(slideLeftLines, point.X, ref pp);
            var topIndex = GetTargetPosition(slideTopLines, point.Y, ref pp);
            // The rectangle spans from the line at the found index back to the line before it, and
            // Rect puts the corners in order. Example: with lines [0, 480, 960] and index 2, the
            // band runs from 480 to 960.
            var rect = new Rect(new Point(slideLeftLines[leftIndex], slideTopLines[topIndex])
                              , new Point(slideLeftLines[leftIndex - 1], slideTopLines[topIndex - 1]));

            return rect;
        }

        private struct PositionParam
        {
            public PositionMode PositionMode;
        }

        private static int GetTargetPosition(List<double> position, double value, ref PositionParam pp)
        {
            // Left and Top take the last line strictly below the value, plus one, while other
            // modes take the first line strictly above it. Example: lines [0, 480, 960] and value
            // 480 give 1 (band 0–480) for Left or Top, and 2 (band 480–960) for the others.
            var index = pp.PositionMode == PositionMode.Left || pp.PositionMode == PositionMode.Top
                ? position.FindLastIndex(item => item < value) + 1
                : position.FindIndex(item => item > value);
            // When there is no line beyond the value, or the index runs past the end, the last
            // band is used.
            if (index == -1 || index >= position.Count)
            {
                return position.Count - 1;
            }

            // Index 0 means the value lies at or below the first line, so the first band is chosen
            // and index - 1 stays valid.
            return index == 0 ? 1 : index;
        }
    }
}
