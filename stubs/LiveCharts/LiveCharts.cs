// Stand-in for LiveCharts (core): the series collection, chart values, the chart point a label is made
// from, and the stack mode. No chart engine: the series only hold their settings and values.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace LiveCharts
{
    public interface ISeriesView
    {
        string Title { get; set; }

        IChartValues Values { get; set; }
    }

    public interface IChartValues : System.Collections.IList
    {
    }

    public class ChartValues<T> : ObservableCollection<T>, IChartValues
    {
    }

    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public void AddRange(IEnumerable<ISeriesView> series)
        {
            foreach (var item in series)
                Add(item);
        }
    }

    public class ChartPoint
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double Participation { get; set; }

        public object Instance { get; set; }
    }

    public enum StackMode
    {
        Values,
        Percentage
    }
}
