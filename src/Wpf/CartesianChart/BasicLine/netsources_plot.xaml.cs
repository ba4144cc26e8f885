/*
 * Keeps a chart and a data grid filled for the "NetSource" key from a background task started in
 * the constructor. Before starting the task, the constructor registers the control in the shared
 * globals. The task builds a log chart on the UI thread, then repeatedly calls plotsGeneral. Once
 * the sweep count is above zero, it also sets the grid's ItemsSource on the UI thread, and it
 * stops when globals reports the end. Event handlers only forward this control to shared
 * Abstractions methods.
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
    /// Interaction logic for netsources_plot.xaml
    /// </summary>
    public partial class netSources_plot : UserControl
    {

        /// <summary>
        /// The task is started but not awaited, so construction finishes before any chart or grid
        /// data arrives.
        /// </summary>
        public netSources_plot()
        {
            InitializeComponent();
            abstractionsNamespace.Abstractions.initalizationExtrasLog(this);
            LiveChartsProject.globals.SET_netSources_PlotInstance(this);
            var VALUE = "NetSource";


            Task.Run(async () =>
            {
                #region add log chart
                // The synchronous Invoke finishes the chart setup before the loop's first plot.
                // Because it sits outside the try, an exception here, including a null
                // Window1_instance, ends the task before the loop begins.
                LiveChartsProject.globals.Window1_instance.Dispatcher.Invoke(() =>
                {
                    abstractionsNamespace.Abstractions.addLogChart(this, this.SeriesCollection, this.logYAxis);
                });
                #endregion

                // Nothing in the loop waits between passes, so each pass starts as soon as the
                // previous one's calls return.
                while (true)
                {
                    try
                    {
                        #region first collect values Plotting
                        // Called off the UI thread, passing the current SeriesCollection value
                        // each time.
                        abstractionsNamespace.Abstractions.plotsGeneral(this, VALUE, this.SeriesCollection);
                        #endregion

                        #region first collect values Grid
                        // A sweep count of zero or less skips the grid, so early passes only plot.
                        if (LiveChartsProject.globals.getCurrentSweep() > 0)
                        {
                            // InvokeAsync with an async lambda gives the lambda's task, which is
                            // awaited too, so the table is set before the loop moves on.
                            await await LiveChartsProject.globals.Window1_instance.Dispatcher.InvokeAsync(async () =>
                            {
                                // Only this lambda touches dataGridChart, and it runs on the UI
                                // thread. The await inside it resumes on that same dispatcher.
                                this.dataGridChart.ItemsSource = await abstractionsNamespace.Abstractions.addValuesToDataGrid(VALUE, this.dataGridChart);
                            });
                        }
                        #endregion

                        // Tested last, so the pass that sees the end still updates both chart and
                        // grid.
                        if (LiveChartsProject.globals.endReached()) break;
                    }
                    catch (Exception ex)
                    {
                        // The exception is logged and the loop keeps going. A pass that throws
                        // skips the end check, so the loop then runs another pass.
                        string exceptionMessage = "try/catch at netSources_plot.xaml.cs" + Environment.NewLine;
                        exceptionMessage += abstractionsNamespace.Abstractions.ExceptionDetails(ex);
                        abstractionsNamespace.Abstractions.DEBUG_writeFile(exceptionMessage);
                    }
                }
            });
        }




        /// <summary>
        /// Read by the task at chart setup and on every pass, so replacing it affects later calls.
        /// </summary>
        public SeriesCollection SeriesCollection { get; set; }
        public string[] Labels { get; set; }
        public Func<double, string> FormatterMaxCorr { get; set; }
        public double MinYValue { get; set; }





        #region mouseEvents
        private void gridToUpdate_MouseEnter(object sender, MouseEventArgs e)
        {
            // The handlers differ only in which Abstractions.inputs member they send with this
            // control.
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
            // One of the point or the mouse args is always null, which tells updateLinesOnClick
            // whether a data point or a mouse-up triggered the call.
            abstractionsNamespace.Abstractions.updateLinesOnClick(sender, chartPoint, null);
        }
        private void Chart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            abstractionsNamespace.Abstractions.updateLinesOnClick(sender, null, e);
        }
        #endregion
    }

}
