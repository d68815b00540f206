// Stand-in for LiveCharts.Wpf: Series and StackedRowSeries, plain WPF elements holding a series' title,
// values and drawing settings.
using System;
using System.Windows;

namespace LiveCharts.Wpf
{
    public abstract class Series : FrameworkElement, ISeriesView
    {
        public string Title { get; set; }

        public IChartValues Values { get; set; }

        public bool DataLabels { get; set; }

        public Func<ChartPoint, string> LabelPoint { get; set; }
    }

    public class StackedRowSeries : Series
    {
        public double MaxRowHeight { get; set; } = double.PositiveInfinity;

        public double RowPadding { get; set; } = 2;

        public StackMode StackMode { get; set; }
    }
}
