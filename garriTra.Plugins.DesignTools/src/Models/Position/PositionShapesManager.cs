/*
 * Snaps a shape selection to bands that lie between guide lines and slide edges. SetLines collects
 * the sorted x and y stops and must run before Apply, because the indexing fails on empty lists.
 * Apply takes the anchor point of the matching strategy from the selection bounds. It then finds
 * the band around that point on each axis and hands that rectangle to the strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using garriTra.Helpers;
using garriTra.Helpers.ShapesHelper;
using garriTra.Helpers.SlideHelper;
using Microsoft.Office.Interop.PowerPoint;

namespace garriTra.Plugins.DesignTools.Models.Position
{
    public class PositionShapesManager
    {
        /// <summary>
        /// Apply searches this list in order and uses the first strategy whose Mode matches.
        /// </summary>
        private readonly List<PositionShapeBase> _positionMethods;

        private List<double> _xPositions = new List<double>();
        private List<double> _yPositions = new List<double>();

        public PositionShapesManager()
        {
            _positionMethods = new List<PositionShapeBase>
            {
                new PositionShapeLeft(),
                new PositionShapeCenter(),
                new PositionShapeRight(),
                new PositionShapeTop(),
                new PositionShapeMiddle(),
                new PositionShapeBottom(),
                new PositionShapeHorizontal(),
                new PositionShapeVertical(),
                new PositionShapeBoth(),
            };
        }

        public void SetLines(Presentation presentation, object slide)
        {
            var xPositions = new List<double>();
            var yPositions = new List<double>();

            var lines = GetAllLines(presentation, slide);

            xPositions.AddRange(lines.Where(guid => guid.Orientation == PpGuideOrientation.ppVerticalGuide)
                .Select(guide => guide.Position));
            yPositions.AddRange(lines.Where(guid => guid.Orientation == PpGuideOrientation.ppHorizontalGuide)
                .Select(guide => guide.Position));

            var slideSize = presentation.GetSlideSize();
            // The slide edges are always stops, so each list holds at least two values when the
            // slide has a nonzero size, which keeps index - 1 valid.
            xPositions.AddRange(new[] { 0, slideSize.Width });
            yPositions.AddRange(new[] { 0, slideSize.Height });

            // Distinct drops guides that lie on an edge or on each other; sorting makes
            // neighbouring entries the bounds of one band.
            xPositions = xPositions.Distinct().OrderBy(d => d).ToList();
            yPositions = yPositions.Distinct().OrderBy(d => d).ToList();

            _xPositions = xPositions;
            _yPositions = yPositions;
        }

        private static List<Guide> GetAllLines(Presentation presentation, object owner)
        {
            var guidesList = new List<Guides> { presentation.Guides };
            // Presentation guides always count; a slide adds its layout's and master's guides, a
            // layout adds its own and its master's, and a master adds its own.
            switch (owner)
            {
                case Slide slide:
                    {
                        guidesList.Add(slide.CustomLayout.Guides);
                        guidesList.Add(slide.Design.SlideMaster.Guides);
                        break;
                    }
                case CustomLayout l:
                    {
                        guidesList.Add(l.Guides);
                        guidesList.Add(l.Design.SlideMaster.Guides);
                        break;
                    }
                case Master m:
                    {
                        guidesList.Add(m.Guides);
                        break;
                    }
            }

            return guidesList.SelectMany(guides => guides.OfType<Guide>()).ToList();
        }

        /// <summary>
        /// 按照相应的锚点，将 shape 移动到目标位置
        /// </summary>
        public void Apply(ShapeRange shapeRange, PositionMode mode)
        {
            // An unknown mode leaves the shapes untouched.
            var method = _positionMethods.FirstOrDefault(item => item.Mode == mode);
            if (method == null) return;

            var source = shapeRange.GetRect();
            var point = method.GetSourcePoint(source);

            var target = GetRectFromPoints(_xPositions, _yPositions, mode, point);

            method.ApplyTargetRect(shapeRange, source, target);
        }

        private static Rect GetRectFromPoints(List<double> xValues, List<double> yValues, PositionMode mode, Point point)
        {
            var xIndex = GetIndexFromPoint(xValues, point.X, mode);
            var yIndex = GetIndexFromPoint(yValues, point.Y, mode);

            // Rect orders the two corners itself, so the target spans values[index - 1] to
            // values[index] on each axis.
            return new Rect(new Point(xValues[xIndex], yValues[yIndex]), new Point(xValues[xIndex - 1], yValues[yIndex - 1]));
        }

        private static int GetIndexFromPoint(List<double> values, double d, PositionMode mode)
        {
            // Left and Top take the first stop at or after d, so the band's lower edge lies
            // strictly before d; other modes take the first stop strictly after d. With stops 0,
            // 200, 960 and d = 200, Left gives band 0–200 and Right gives band 200–960.
            var index = mode == PositionMode.Left || mode == PositionMode.Top ? values.FindLastIndex(o => o < d) + 1 : values.FindIndex(o => o > d);

            // A point past the last stop clamps to the final band, and a point before the first
            // stop uses the first band.
            if (index == -1 || index >= values.Count)
                return values.Count - 1;
            return index == 0 ? 1 : index;
        }
    }
}
