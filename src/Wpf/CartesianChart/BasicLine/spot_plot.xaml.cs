/*
 * Shows a multi-axis chart and a data grid that a background task fills for the "Value" key.
 * Unlike the log-axis plots, it sets up with initalizationExtrasMultiY and builds its chart
 * through addMultiAxisChart with its own Y axis collection. The task loops: plotting each pass,
 * updating the grid on the UI thread once a sweep has begun, and ending when globals reports the
 * end. Exceptions are logged to the debug file and the loop continues.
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
    /// Interaction logic for spot_plot.xaml
    /// </summary>
    public partial class spot_plot : UserControl
    {

        /// <summary>
        /// The task is fire-and-forget: the constructor returns right after queuing it.
        /// </summary>
        public spot_plot()
        {
            InitializeComponent();
            abstractionsNamespace.Abstractions.initalizationExtrasMultiY(this);
            LiveChartsProject.globals.SET_spot_plotInstance(this);
            var VALUE = "Value";


            Task.Run(async () =>
            {
                #region add axisY chart
                // Invoke waits for the UI thread to build the chart before plotting begins. An
                // exception here is outside the try and ends the task without starting the loop.
                LiveChartsProject.globals.Window1_instance.Dispatcher.Invoke(() =>
                {  
                    abstractionsNamespace.Abstractions.addMultiAxisChart(this, this.SeriesCollection, this.AxisYCollection);
                });
                #endregion

                // The loop has no pause, so timing rests on the calls inside it.
                while (true)
                {
                    try
                    {
                        #region first collect values Plotting
                        // Runs on the background thread and reads SeriesCollection on each pass.
                        abstractionsNamespace.Abstractions.plotsGeneral(this, VALUE, this.SeriesCollection);
                        #endregion

                        #region first collect values Grid
                        // Until the sweep count exceeds zero, the grid is left untouched.
                        if (LiveChartsProject.globals.getCurrentSweep() > 0)
                        {
                            // Because the lambda is async, its task is awaited too, so ItemsSource
                            // has been assigned before the loop goes on.
                            await await LiveChartsProject.globals.Window1_instance.Dispatcher.InvokeAsync(async () =>
                            {
                                this.dataGridChart.ItemsSource = await abstractionsNamespace.Abstractions.addValuesToDataGrid(VALUE, this.dataGridChart);
                            });
                        }
                        #endregion

                        // Placed after the grid step, so the ending pass still fills the grid.
                        if (LiveChartsProject.globals.endReached()) break;

                    }
                    catch (Exception ex)
                    {
                        // Logged without breaking, so the loop runs again. A pass that throws
                        // never reaches the end check.
                        string exceptionMessage = "try/catch at spot_plot()" + Environment.NewLine;
                        exceptionMessage += abstractionsNamespace.Abstractions.ExceptionDetails(ex);
                        abstractionsNamespace.Abstractions.DEBUG_writeFile(exceptionMessage);
                        
                    }
                }
            });
        }

        public SeriesCollection SeriesCollection { get; set; }
        /// <summary>
        /// Passed to addMultiAxisChart together with SeriesCollection when the chart is built.
        /// </summary>
        public AxesCollection AxisYCollection { get; set; }


        #region mouseEvents
        private void gridToUpdate_MouseEnter(object sender, MouseEventArgs e)
        {
            // Each handler forwards this control and an Abstractions.inputs member naming the
            // event.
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
            // Sends the clicked point with null mouse args, while Chart_MouseUp sends the reverse.
            abstractionsNamespace.Abstractions.updateLinesOnClick(sender, chartPoint, null);
        }
        private void Chart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            abstractionsNamespace.Abstractions.updateLinesOnClick(sender, null, e);
        }
        #endregion
    }

}
