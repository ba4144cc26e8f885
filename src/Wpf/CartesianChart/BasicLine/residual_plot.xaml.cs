/*
 * Drives a log-scale residual chart and its data grid as a WPF control. The constructor registers
 * the control globally, then starts a background task that builds the chart, adds a dashed target
 * residual series, and hooks resfac changes to rescale the Y axis. The task then loops until the
 * simulation ends. Each pass refreshes the plot data, fills the grid on the main window's
 * dispatcher once a sweep has run, and pads the target series with resfac so it matches the length
 * of the first series. Mouse and click handlers forward to shared Abstractions routines.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using LiveCharts;
using LiveCharts.Geared;
using System.Threading.Tasks;
using LiveChartsProject;
using abstractionsNamespace;

namespace Wpf.CartesianChart.BasicLine
{
    /// <summary>
    /// Interaction logic for residual_plot.xaml
    /// </summary>
    public partial class residual_plot : UserControl
    {
        public SeriesCollection SeriesCollection { get; set; }
        public Func<double, string> Formatter { get; set; }
        /// <summary>
        /// Set once from resfac when the target series is created; later resfac changes move
        /// logYAxis.MinValue directly and leave this property as it was.
        /// </summary>
        public double MinYValue { get; set; }

        public residual_plot()
        {
            InitializeComponent();

            Abstractions.initalizationExtrasLog(this);

            // Stores this instance globally; the loop reads the target series back through
            // globals.residual_plotInstance, so this must run before the task starts.
            globals.SET_residual_plotInstance(this);
            // The same label is handed to plotsGeneral and addValuesToDataGrid on every pass.
            String VALUE = "Error";

            // Workaround to avoid Window being frozen due to DataGrid information refreshing. Data Grid information refreshed on seperate thread.
            Task.Run(async () =>
            {
                // Maths plots

                Abstractions.addLogChart(this, SeriesCollection, logYAxis); 

                // Chart objects belong to the UI thread, so series creation is marshalled from the
                // pool thread with a blocking Invoke.
                Dispatcher.Invoke(new Action(() =>
                {
                   
                    //Chart for residual plot
                    var line6 = new GLineSeries
                    {
                        Title = "Target\nResidual",
                        Values = new GearedValues<float>(),
                        Stroke = System.Windows.Media.Brushes.MediumSpringGreen,
                        StrokeThickness = 2,
                        Fill = System.Windows.Media.Brushes.Transparent,
                        StrokeDashArray = new System.Windows.Media.DoubleCollection(new double[] { 9 }),
                        PointGeometry = null
                        
                    };
                    // The loop addresses this series by index NumberOfVariables, so it relies on
                    // landing at that position after the series added by addLogChart.
                    SeriesCollection.Add(line6);
                    //set min y Axis
                    MinYValue = Math.Ceiling(System.Math.Log10(globals.dataStore.resfac)) - 2;
                }));

                // Attached once, before the loop, so each resfac change runs it once.
                globals.resfacChange_event += () => {
                    Dispatcher.Invoke(new Action(() => {
                        // Axis values are exponents: resfac 0.01 gives ceil(-2) - 2 = -4, so the
                        // axis starts two decades below the target, at 10^-4.
                        logYAxis.MinValue = Math.Ceiling(System.Math.Log10(globals.dataStore.resfac)) - 2;
                        // Below 1e-5, fixed four-decimal labels would print as 0.0000, so
                        // scientific notation is used instead; resfac 1e-6 gives a minimum of -8,
                        // labelled 1.000e-08.
                        if(globals.dataStore.resfac < 0.00001)
                            logYAxis.LabelFormatter = value => Math.Pow(10, value).ToString("0.000e+00");
                        else
                            logYAxis.LabelFormatter = value => Math.Pow(10, value).ToString("0.0000");

                    }));
                };

                // Only endReached breaks out; an exception skips that check for the pass, is
                // logged, and the loop runs again.
                while (true)
                {
                    try
                    {
                        //Get current plot data on wake
                        Abstractions.plotsGeneral( this, VALUE, this.SeriesCollection);

                        // AND appear on the window.
                        if (globals.getCurrentSweep() > 0)
                        {
                            // InvokeAsync with an async lambda yields an operation wrapping a
                            // Task; the first await gets that Task and the second waits until the
                            // grid's ItemsSource is actually set.
                            await await globals.Window1_instance.Dispatcher.InvokeAsync(async () =>
                            {
                                // show performance plots as a table
                                dataGridChart.ItemsSource = await Abstractions.addValuesToDataGrid(VALUE, dataGridChart);
                            });
                        }

                        Dispatcher.Invoke(new Action(() =>
                        {
                            // On a step change the target series is emptied, so the padding below
                            // rebuilds it to the full length of series 0.
                            if (Abstractions.istepChange_boolean)
                            {
                                var target_zerochange = globals.residual_plotInstance.SeriesCollection[globals.dataStore.NumberOfVariables].Values;
                                target_zerochange.Clear();
                            }
                            // Calculate target residual sizing
                            var maxLength = SeriesCollection[0].Values.Count - SeriesCollection[globals.dataStore.NumberOfVariables].Values.Count;
                            // Enumerable.Repeat throws on a negative count, which would occur if
                            // the target series were longer than series 0. With 50 points in
                            // series 0 and 47 in the target, three copies of resfac are added.
                            if (maxLength < 0) maxLength = 0;
                            var dataArray = Enumerable.Repeat(globals.dataStore.resfac, maxLength).ToArray();
                            // AddRange on chart values takes objects, so the values are cast
                            // before appending.
                            var dataArrayObject = dataArray.Cast<Object>();
                            var target_resid_data = SeriesCollection[globals.dataStore.NumberOfVariables].Values;
                            target_resid_data.AddRange(dataArrayObject); 
                        }));

                        // get out if simulation has run to the end
                        if (globals.endReached()) break;
                    }
                    catch (Exception e)
                    {
                        // The failure text names this file so the debug log shows which plot's
                        // loop threw.
                        string text = "try/catch at " + "residual_plot.xaml.cs" + Environment.NewLine;
                        text += Abstractions.ExceptionDetails(e);
                        Abstractions.DEBUG_writeFile(text);
                    }
                }
            });
        }


        /// <summary>
        /// The handlers below only forward to Abstractions, passing this control and an inputs
        /// value naming the event.
        /// </summary>
        private void gridToUpdate_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.gridToUpdate_MouseEnter);

        }

        private void gridToUpdate_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.gridToUpdate_MouseLeave);   
        }

        public void cartesian_chart_lvc_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.cartesian_chart_lvc_MouseDoubleClick);
        }
        private void pinButton_Click(object sender, RoutedEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.pinButton_Click);   
        }


        /// <summary>
        /// DataClick passes the clicked point and no mouse args; Chart_MouseUp below passes the
        /// reverse, so updateLinesOnClick gets one of the two and null for the other.
        /// </summary>
        private void CartesianChart_DataClick(object sender, ChartPoint chartPoint)
        {
            Abstractions.updateLinesOnClick(sender, chartPoint, null);
        }
        private void Chart_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Abstractions.updateLinesOnClick(sender, null, e);
        }

        
    }
}
