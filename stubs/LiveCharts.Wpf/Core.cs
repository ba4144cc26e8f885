// Stand-in for the LiveCharts core types (SeriesCollection, chart values, mappers, events).
// It holds what the program puts in; it draws nothing. Only the members the program uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LiveCharts.Definitions.Series;

namespace LiveCharts
{
    public enum ZoomingOptions { None, X, Y, Xy }

    /// <summary>Values of one series: a list the program adds to, clears and counts.</summary>
    public interface IChartValues : IList
    {
        void AddRange(IEnumerable<object> values);
    }

    public class SeriesCollection : ObservableCollection<ISeriesView>
    {
        public SeriesCollection() { }

        /// <summary>Collection whose points are mapped to chart coordinates by the given mapper.</summary>
        public SeriesCollection(object configuration) { }
    }

    public class ChartPoint
    {
        public ISeriesView SeriesView { get; set; }
    }
}

namespace LiveCharts.Definitions.Series
{
    public interface ISeriesView
    {
        IChartValues Values { get; set; }
    }
}

namespace LiveCharts.Configurations
{
    /// <summary>Maps a value of type T to its point on the chart.</summary>
    public class CartesianMapper<T>
    {
        public Func<T, double> YMapper { get; private set; }

        public CartesianMapper<T> Y(Func<T, double> mapper)
        {
            YMapper = mapper;
            return this;
        }
    }

    public static class Mappers
    {
        public static CartesianMapper<T> Xy<T>() => new CartesianMapper<T>();
    }
}

namespace LiveCharts.Events
{
    public delegate void DataClickHandler(object sender, ChartPoint chartPoint);
}

namespace LiveCharts.Geared
{
    public enum Quality { Low, Medium, High, Highest }

    public class GearedValues<T> : List<T>, IChartValues
    {
        public Quality Quality { get; private set; } = Quality.High;

        public GearedValues<T> WithQuality(Quality quality)
        {
            Quality = quality;
            return this;
        }

        void IChartValues.AddRange(IEnumerable<object> values)
        {
            foreach (var value in values) Add((T)value);
        }
    }

    public class GLineSeries : LiveCharts.Wpf.LineSeries { }
}
