using abstractionsNamespace;
using LiveCharts;
using LiveCharts.Definitions.Series;
using LiveCharts.Geared;
using LiveCharts.Wpf;
using LiveChartsProject;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static abstractionsNamespace.Abstractions;


namespace Wpf.CartesianChart.BasicLine
{
    public partial class whole_domain_max_plot
    {

   

        /// <summary>
        /// Starts two loops at construction: one fills the data grid once on the UI thread, the
        /// other redraws the chart and grid every sweep until the calculation ends.
        /// </summary>
        public whole_domain_max_plot()
        {
            InitializeComponent();
            Abstractions.initalizationExtrasMultiY(this);
            // use a global list of plotcontrols for looping
            globals.SET_whole_domain_max_plotInstance(this);



            // Passed to both the chart and grid helpers, so the two views read the same series.
            string VALUE = "High";

            Dispatcher.InvokeAsync(async () =>
            { dataGridChart.ItemsSource = await addValuesToDataGrid(VALUE, dataGridChart); });

            // Set before the chart loop touches SeriesCollection so the XAML bindings for Series
            // and AxisY resolve against this control.
            DataContext = this;


            // Directly sets data in each iteration of the loop which is cross-thread operation and not supported
            // therefore we need to use a 'Task.Run' to execute this in the new thread and then wrap the part edits the control (the inner lambda) in Dispatcher.Invoke
            Task.Run(async () =>
            {
                addMultiAxisChart(this, SeriesCollection, AxisYCollection);

                // Exits only when globals.endReached() is true; an exception is logged and the
                // loop runs again, so a fault that repeats is written on every pass.
                while (true)
                {
                    try
                    {
                        // Called on every pass, including before the first sweep; only the grid
                        // refresh waits for sweep 1.
                        plotsGeneral(this, VALUE, SeriesCollection);
                        // updates the datagrid with data points and timestamps
                        if (globals.getCurrentSweep() > 0)
                        {
                            // The grid belongs to the UI thread, so its ItemsSource is set through
                            // the window's dispatcher rather than from this worker.
                            await await globals.Window1_instance.Dispatcher.
                            InvokeAsync(async () =>
                            { dataGridChart.ItemsSource = await addValuesToDataGrid(VALUE, dataGridChart); });
                        }


                        // breaks the while(true) loop
                        if (globals.endReached())
                            break;
                    }
                    catch (Exception e)
                    {
                        string DebugMsg = "try/catch at whole_domain_max_plot.xaml.cs" + Environment.NewLine;
                        DebugMsg += ExceptionDetails(e);
                        DEBUG_writeFile(DebugMsg);
                    }
                }
            });

        }




        #region MVVM interaction

        public SeriesCollection SeriesCollection { get; set; }
        public AxesCollection AxisYCollection { get; set; } // Y-axis related property
        public double MinYValue { get; set; }


        private void gridToUpdate_MouseEnter(object sender, MouseEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.gridToUpdate_MouseEnter);
        }

        private void gridToUpdate_MouseLeave(object sender, MouseEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.gridToUpdate_MouseLeave);
        }
        public void cartesian_chart_lvc_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        { Abstractions.mouseEvents(this, Abstractions.inputs.cartesian_chart_lvc_MouseDoubleClick); }



        private void pinButton_Click(object sender, RoutedEventArgs e)
        {
            Abstractions.mouseEvents(this, Abstractions.inputs.pinButton_Click);      
        }
        
   

        private void CartesianChart_DataClick(object sender, ChartPoint chartPoint)
        {
            // A data click passes the point and no mouse args; Chart_MouseUp passes the reverse.
            Abstractions.updateLinesOnClick(sender, chartPoint, null);
        }
        
        
        private void Chart_MouseUp(object sender, MouseButtonEventArgs e)
        {
            Abstractions.updateLinesOnClick(sender, null, e);

        }


        #endregion




    }


}
