/*
 * Drives a multi-axis chart and its data grid as a WPF control. The constructor registers the
 * control globally and starts a background task that builds the chart. The task then repeatedly
 * refreshes plot data and, once a sweep has run, refills the grid on the main window's dispatcher
 * until the simulation ends. Mouse and click handlers forward to shared Abstractions routines.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using LiveCharts.Wpf;
using LiveCharts;
using System.Threading.Tasks;
using LiveChartsProject;
using abstractionsNamespace;

namespace Wpf.CartesianChart.BasicLine
{
    /// <summary>
    /// Interaction logic for whole_domain_min_plot.xaml
    /// </summary>
    public partial class whole_domain_min_plot : UserControl
    {
        public SeriesCollection SeriesCollection { get; set; }
        /// <summary>
        /// The Y axes are held in their own collection because this chart has several; it is passed
        /// with the series to addMultiAxisChart.
        /// </summary>
        public AxesCollection AxisYCollection { get; set; }


        public whole_domain_min_plot()
        {
            InitializeComponent();

            Abstractions.initalizationExtrasMultiY(this);
            // Registers the instance globally so code elsewhere can reach this plot.
            globals.SET_whole_domain_min_plotInstance(this);
            // The same label is handed to plotsGeneral and addValuesToDataGrid on every pass.
            String VALUE = "Low";

            // Workaround to avoid Window being frozen due to DataGrid information refreshing. Data Grid information refreshed on seperate thread.
            Task.Run(async () =>
            {
                // Maths plots
                Abstractions.addMultiAxisChart(this, SeriesCollection, AxisYCollection);

                // Only endReached breaks out; an exception skips that check for the pass, is
                // logged with this file's name, and the loop runs again.
                while (true)
                {
                    try
                    {
                        //Get current plot data on wake
                        Abstractions.plotsGeneral( this, VALUE, this.SeriesCollection);

                        // AND appear on the window.
                        if (globals.getCurrentSweep() > 0)
                        {
                            // The outer await yields the Task returned by the async lambda; the
                            // inner one waits for ItemsSource to be set, so the next pass cannot
                            // start while the grid is still filling.
                            await await globals.Window1_instance.Dispatcher.InvokeAsync(async () =>
                            {
                                // show performance plots as a table
                                 dataGridChart.ItemsSource = await Abstractions.addValuesToDataGrid(VALUE, dataGridChart);
                            });
                        }

                        // get out if simulation has run to the end
                        if (globals.endReached()) break;
                    }
                    catch (Exception e)
                    {
                        string text = "try/catch at " + "whole_domain_min_plot.xaml.cs" + Environment.NewLine;
                        text += Abstractions.ExceptionDetails(e);
                        Abstractions.DEBUG_writeFile(text);
                    }
                }
            });
        }

        /// <summary>
        /// The mouse handlers only forward to Abstractions with this control and an inputs value
        /// naming the event.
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
        /// The point comes from DataClick and the mouse args from Chart_MouseUp below;
        /// updateLinesOnClick gets one of them and null for the other.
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
