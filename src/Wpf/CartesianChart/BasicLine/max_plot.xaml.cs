/*
 * Hosts a chart and a data grid that a background task keeps filling for the "Max" key. The
 * constructor registers this control in the shared globals and starts the task. The task first
 * builds the log chart on the UI thread. It then loops: it plots, refreshes the grid on the UI
 * thread once a sweep has started, and stops when globals reports the end. Mouse and click
 * handlers forward this control to shared Abstractions methods.
 */
using abstractionsNamespace;
using LiveCharts;
using LiveCharts.Configurations;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace Wpf.CartesianChart.BasicLine
{
    /// <summary>
    /// Interaction logic for max_plot.xaml
    /// </summary>
    public partial class max_plot : UserControl
    {

        /// <summary>
        /// Returns once the task is queued. The task is neither awaited nor stored, so no caller
        /// can wait for it or see it finish.
        /// </summary>
        public max_plot()
        {
            InitializeComponent();
            abstractionsNamespace.Abstractions.initalizationExtrasLog(this);
            LiveChartsProject.globals.SET_max_plot_plotInstance(this);
            var VALUE = "Max";


            Task.Run(async () =>
            {
                #region add log chart
                // Invoke blocks the background thread until the UI thread has run the lambda, so
                // the chart exists before the first plotsGeneral call. This call is outside the
                // try: if Window1_instance is null or addLogChart throws, the task faults and the
                // loop never starts.
                LiveChartsProject.globals.Window1_instance.Dispatcher.Invoke(() =>
                {
                    abstractionsNamespace.Abstractions.addLogChart(this, this.SeriesCollection, this.logYAxis);
                    abstractionsNamespace.Abstractions.DEBUG_writeFile("Test the debug file is being written");
                });
                #endregion

                // There is no delay here, so the pace depends entirely on the calls inside the
                // loop.
                while (true)
                {
                    try
                    {
                        #region first collect values Plotting
                        // Runs on the background thread, not through the dispatcher, and reads
                        // SeriesCollection again on every pass.
                        abstractionsNamespace.Abstractions.plotsGeneral(this, VALUE, this.SeriesCollection);
                        #endregion

                        #region first collect values Grid
                        // While the sweep count is zero or below, only the plotting step runs.
                        if (LiveChartsProject.globals.getCurrentSweep() > 0)
                        {
                            // The inner lambda is async, so the second await waits until
                            // ItemsSource has been set and passes its exception to the catch.
                            await await LiveChartsProject.globals.Window1_instance.Dispatcher.InvokeAsync(async () =>
                            {
                                this.dataGridChart.ItemsSource = await abstractionsNamespace.Abstractions.addValuesToDataGrid(VALUE, this.dataGridChart);
                            });
                        }
                        #endregion

                        // Checked after the grid update, so the final pass both plots and fills
                        // the grid.
                        if (LiveChartsProject.globals.endReached()) break;
                    }
                    catch (Exception ex)
                    {
                        // After logging, the loop begins another pass, because a pass that threw
                        // never reaches the endReached check.
                        string exceptionMessage = "try/catch at max_plot.xaml.cs" + Environment.NewLine;
                        exceptionMessage += abstractionsNamespace.Abstractions.ExceptionDetails(ex);
                        abstractionsNamespace.Abstractions.DEBUG_writeFile(exceptionMessage);
                        
                    }
                }
            });
        }

        /// <summary>
        /// The task reads this property when it builds the chart and on every pass, so a later
        /// assignment is what the next plotsGeneral call receives.
        /// </summary>
        public SeriesCollection SeriesCollection { get; set; }

        public string[] Labels { get; set; }
        public Func<double, string> FormatterMaxCorr { get; set; }

        public double MinYValue { get; set; }

        #region mouseEvents
        private void gridToUpdate_MouseEnter(object sender, MouseEventArgs e)
        {
            // Each handler passes this control and the matching Abstractions.inputs member, so all
            // three plot controls share one handling path.
            abstractionsNamespace.Abstractions.mouseEvents(this, Abstractions.inputs.gridToUpdate_MouseEnter);
        }
        private void gridToUpdate_MouseLeave(object sender, MouseEventArgs e)
        {
            abstractionsNamespace.Abstractions.mouseEvents(this, Abstractions.inputs.gridToUpdate_MouseLeave);
        }
        public void cartesian_chart_lvc_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            abstractionsNamespace.Abstractions.mouseEvents(this, Abstractions.inputs.cartesian_chart_lvc_MouseDoubleClick);
        }
        private void pinButton_Click(object sender, RoutedEventArgs e)
        {
            abstractionsNamespace.Abstractions.mouseEvents(this, Abstractions.inputs.pinButton_Click);
        }
        #endregion

        #region arrowsUpdate
        private void CartesianChart_DataClick(object sender, ChartPoint chartPoint)
        {
            // DataClick passes the point with no mouse args, and Chart_MouseUp passes the args
            // with no point, so updateLinesOnClick always gets exactly one of the two.
            abstractionsNamespace.Abstractions.updateLinesOnClick(sender, chartPoint, null);
        }
        private void Chart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            abstractionsNamespace.Abstractions.updateLinesOnClick(sender, null, e);
        }
        #endregion
    }

}
