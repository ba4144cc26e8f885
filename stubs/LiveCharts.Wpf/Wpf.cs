// Stand-in for the LiveCharts WPF controls (chart, axes, series). It keeps the series, axes,
// limits and colours the program sets and takes its place in the layout; it draws no chart.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Definitions.Series;
using LiveCharts.Events;

namespace LiveCharts.Wpf.Charts.Base
{
    /// <summary>A transparent surface that takes its size, so it paints its Background and
    /// takes the mouse.</summary>
    public abstract class Chart : UserControl
    {
        public static readonly DependencyProperty SeriesProperty = DependencyProperty.Register(
            nameof(Series), typeof(SeriesCollection), typeof(Chart));
        public static readonly DependencyProperty AxisYProperty = DependencyProperty.Register(
            nameof(AxisY), typeof(AxesCollection), typeof(Chart));
        public static readonly DependencyProperty AxisXProperty = DependencyProperty.Register(
            nameof(AxisX), typeof(AxesCollection), typeof(Chart));

        /// <summary>
        /// This stub never raises DataClick, whereas LiveCharts raises it when the user clicks a
        /// data point.
        /// </summary>
        protected Chart()
        {
            Content = new Canvas { Background = Brushes.Transparent };
            SetCurrentValue(SeriesProperty, new SeriesCollection());
            SetCurrentValue(AxisYProperty, new AxesCollection());
            SetCurrentValue(AxisXProperty, new AxesCollection());
        }

        /// <summary>Raised when the user clicks a data point.</summary>
        public event DataClickHandler DataClick;

        public SeriesCollection Series
        {
            get => (SeriesCollection)GetValue(SeriesProperty);
            set => SetValue(SeriesProperty, value);
        }

        public AxesCollection AxisY
        {
            get => (AxesCollection)GetValue(AxisYProperty);
            set => SetValue(AxisYProperty, value);
        }

        public AxesCollection AxisX
        {
            get => (AxesCollection)GetValue(AxisXProperty);
            set => SetValue(AxisXProperty, value);
        }

        public UserControl DataTooltip { get; set; }
        public UserControl ChartLegend { get; set; } = new UserControl();
        public ColorsCollection SeriesColors { get; set; }
        public ZoomingOptions Zoom { get; set; }
    }
}

namespace LiveCharts.Wpf
{
    public class CartesianChart : Charts.Base.Chart { }

    public class AxesCollection : ObservableCollection<Axis> { }

    public class ColorsCollection : List<Color> { }

    public class DefaultTooltip : UserControl { }

    public class Separator
    {
        public double Step { get; set; } = double.NaN;
        public double StrokeThickness { get; set; } = 1;
        public bool IsEnabled { get; set; } = true;
    }

    public class Axis : FrameworkElement
    {
        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
            nameof(MinValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
            nameof(MaxValue), typeof(double), typeof(Axis), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty LabelFormatterProperty = DependencyProperty.Register(
            nameof(LabelFormatter), typeof(Func<double, string>), typeof(Axis));

        /// <summary>NaN lets the chart pick the limit from the data.</summary>
        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }

        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }

        public Func<double, string> LabelFormatter
        {
            get => (Func<double, string>)GetValue(LabelFormatterProperty);
            set => SetValue(LabelFormatterProperty, value);
        }

        public bool ShowLabels { get; set; } = true;
        public Separator Separator { get; set; } = new Separator();
    }

    public class LogarithmicAxis : Axis
    {
        public double Base { get; set; } = 10;
    }

    public abstract class Series : ISeriesView
    {
        public string Title { get; set; }
        public IChartValues Values { get; set; }
        public int ScalesYAt { get; set; }
        public Brush Stroke { get; set; }
        public double StrokeThickness { get; set; }
        public Brush Fill { get; set; }
        public DoubleCollection StrokeDashArray { get; set; }
        public Geometry PointGeometry { get; set; }
    }

    public class LineSeries : Series
    {
        /// <summary>
        /// LineSmoothness starts at 0 in this stub, giving straight segments. LiveCharts starts it
        /// at 0.7.
        /// </summary>
        public double LineSmoothness { get; set; }
    }
}
