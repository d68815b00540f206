/*
 * Lays children out in equal-width cells: it fits as many MaxColumnWidth-wide columns as the width
 * allows, then widens them to fill the row, and each child spans as many cells as its
 * Grid.ColumnSpan. MeasureOverride calls GridLayout, which packs visible children into rows,
 * measures them, and stores one Rect per child in _rowRects. ArrangeOverride then hands out those
 * rects in child order, so it depends on a measure pass over the same visible children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace garriTra.Themes.Core.Controls
{
    public partial class UniformWrapPanel : WrapPanel
    {
        /// <summary>
        /// Holds one list of cell rects per row from the last measure, in visible-child order.
        /// </summary>
        private List<List<Rect>> _rowRects = new List<List<Rect>>();

        /// <summary>
        /// 最大列宽：每行放下尽可能多的这一宽度的列，再平分整行宽度
        /// </summary>
        public static readonly DependencyProperty MaxColumnWidthProperty = DependencyProperty.Register(nameof(MaxColumnWidth), typeof(double), typeof(UniformWrapPanel), new FrameworkPropertyMetadata(200d, FrameworkPropertyMetadataOptions.AffectsMeasure));

        public UniformWrapPanel()
        {
        }

        public double MaxColumnWidth
        {
            get => (double)GetValue(MaxColumnWidthProperty);
            set => SetValue(MaxColumnWidthProperty, value);
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Returning early leaves _rowRects from the previous measure untouched.
            if (constraint.Width == 0 || constraint.Height == 0)
            {
                return new Size();
            }

            // 调用自定义网格布局，并计算总需求高度
            GridLayout(constraint);

            double width = constraint.Width;
            // Width is always the full constraint because cells stretch to fill it. Height is the
            // sum of each row's tallest child, and 0 when there are no visible children.
            double height = _rowRects.Sum(rects => rects.Max(rect => rect.Height));
            return new Size(width, height);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (finalSize.Width == 0 || finalSize.Height == 0)
            {
                return finalSize;
            }

            List<UIElement> elements = Children.OfType<UIElement>().Where(element => element.Visibility != Visibility.Collapsed).ToList();
            List<Rect> rects = _rowRects.SelectMany(r => r).ToList();

            // If the visible children no longer match the stored rects, none are arranged, so no
            // child is placed in another child's cell.
            if (elements.Count != rects.Count)
            {
                return finalSize;
            }

            // 为每个子元素设置其被排列的位置和大小
            for (int i = 0; i < rects.Count; i++)
            {
                Rect rect = rects[i];
                elements[i].Arrange(rect);
            }

            return finalSize;
        }

        private void GridLayout(Size constraint)
        {
            // 根据最大列宽，计算每行的列数
            int columnCount = (int)(constraint.Width / this.MaxColumnWidth);
            // Example: width 650 with MaxColumnWidth 200 gives 3 columns of 216.67; width 150
            // gives 0, which is raised to one full-width column.
            if (columnCount < 1)
            {
                columnCount = 1;
            }
            double cellWidth = constraint.Width / columnCount;

            // 获取所有可见子元素，若子元素column span大于行最大的列数则设置为最大的列数
            List<UIElement> elements = Children.OfType<UIElement>().Where(element => element.Visibility != Visibility.Collapsed).ToList();
            // Clamping keeps every span within one row, so each row takes at least one child and
            // the packing loop always advances.
            List<int> columnSpans = elements.Select(element => {
                int span = Grid.GetColumnSpan(element);
                return span > columnCount ? columnCount : span;
                               }).ToList();

            // 基于列数拆分多行，每行又可拆分为多个列，在测量元素size时width按column span比值得出
            List<List<double>> rows = new List<List<double>>();
            int index = 0;
            while (index < columnSpans.Count)
            {
                int total = 0;
                // Spans are taken while the running total fits. With 3 columns, spans [2,1,2] give
                // row [2,1], since adding the last 2 would reach 5, and that span starts the next
                // row.
                List<double> row = columnSpans.Skip(index).TakeWhile(span => {
                    total += span;
                    return total <= columnCount;
                }).Select(span => (double)span).ToList();
                rows.Add(row);
                index += row.Count;
            }

            // 测试每一行的Child width和height划分尺寸
            _rowRects = new List<List<Rect>>();
            int currentChildIndex = 0;
            double currentOffsetY = 0;
            foreach (List<double> row in rows)
            {
              List<Rect> rowRects = new List<Rect>();
              int rowChildCount = row.Count;
              // The rows split the visible children in order, so this range always stays inside
              // the list.
              List<UIElement> rowElements = elements.GetRange(currentChildIndex, rowChildCount);

              for (int i = 0; i < rowElements.Count; i++)
              {
                // Only the desired height is used; children are measured at their span share of
                // the width so wrapping content reports its wrapped height.
                rowElements[i].Measure(new Size(row[i] * cellWidth, double.PositiveInfinity));
              }

              // Every cell in the row gets this tallest height.
              double rowHeight = rowElements.Max(element => element.DesiredSize.Height);

              double currentOffsetX = 0;
              for (int i = 0; i < rowElements.Count; i++)
              {
                // A span of 2 with cellWidth 216.67 is 433.33 wide, so the next cell starts at x
                // 433.33.
                double width = row[i] * cellWidth;
                rowRects.Add(new Rect(currentOffsetX, currentOffsetY, width, rowHeight));
                currentOffsetX += width;
              }

              currentOffsetY += rowHeight;
              currentChildIndex += rowChildCount;
              
              _rowRects.Add(rowRects);
            }
        }
    }
}
