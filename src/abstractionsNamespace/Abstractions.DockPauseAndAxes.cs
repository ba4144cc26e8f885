/*
 * Part of the Abstractions control that works on shared chart and run-control state held in
 * LiveChartsProject.globals. Layout loading, pause/resume and axis resets are queued on
 * Window1_instance's dispatcher, so UI objects are only touched on the UI thread. Pause and resume
 * both send callback code 9 to the native wrapper and differ only in the ribbon icon and label
 * they set; the static earthIsPaused flag decides which one acts. Series and axis resets loop to
 * dataStore.NumberOfVariables, so those collections need at least that many entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Controls.Ribbon;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Configurations;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        static internal void dockAllPlots()
        {
            // If PHOENICS is unset this is null, and the concatenation below then yields just the
            // relative path "\d_allpro\Layout.xml".
            string PHOENICS = Environment.GetEnvironmentVariable("PHOENICS");

            // Define the path to the file which holds the settings for the layout of the docked plot files
            string dAllProLayout = PHOENICS + @"\d_allpro\Layout.xml";
            if (System.IO.File.Exists(dAllProLayout))            
            {
                // InvokeAsync queues the load on the UI thread and returns at once, so
                // dockAllPlots finishes before the layout is applied.
                LiveChartsProject.globals.Window1_instance.Dispatcher.InvokeAsync(async () =>
                {                    
                    await LoadLayoutFile(dAllProLayout);
                });
            }
            else
                MessageBox.Show("Layout.xml not found in " + dAllProLayout, "Error", MessageBoxButton.OK, MessageBoxImage.Error);                
        }

        static public void csTogglePause()
        {
            // The flag is set on the calling thread right after queuing, before the queued UI work
            // runs, so an immediate second call is ignored instead of sending code 9 twice.
            if (earthIsPaused == false)
            {
                LiveChartsProject.globals.Window1_instance.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Resume sends the same code, so the native side treats 9 as a toggle and the
                    // flag must stay in step with it.
                    LiveChartsProject.cs_to_cpp_wrapper.callBackFunction(9);

                    LiveChartsProject.globals.ribbon_instance.pauseEarth.LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/LiveChartsProject;component/icons/play-circle.png", UriKind.Absolute));
                    LiveChartsProject.globals.ribbon_instance.pauseEarth.Label = "Resume Run";
                }));
                earthIsPaused = true;
            }

        }

        static public void csToggleResume()
        {
            // Mirror of csTogglePause: acts only while paused and clears the flag after queuing
            // the UI update.
            if(earthIsPaused == true)
            {
                LiveChartsProject.globals.Window1_instance.Dispatcher.BeginInvoke(new Action(() =>
                {
                    LiveChartsProject.cs_to_cpp_wrapper.callBackFunction(9);

                    //Change the icon and label of the Pause menu
                    LiveChartsProject.globals.ribbon_instance.pauseEarth.LargeImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/LiveChartsProject;component/icons/pause-circle.png", UriKind.Absolute));
                    LiveChartsProject.globals.ribbon_instance.pauseEarth.Label = "Pause Run";
                }));
                earthIsPaused = false;
            }

            
        }
        

        /// <summary>
        /// This is to Clear the chart of any old data, such as old time step values, before adding new values in those cleared cells
        /// </summary>
        static public void updateChartOnTimeStepChange(SeriesCollection seriesCollection)
        {
            
            try
            {
                // Series k is cleared for variable k; a collection shorter than NumberOfVariables
                // throws ArgumentOutOfRangeException after the earlier series are already cleared,
                // and the catch logs it.
                for (int vr = 0; vr < LiveChartsProject.globals.dataStore.NumberOfVariables; vr++)
                {
                    seriesCollection[vr].Values.Clear();
                }
            }
            catch (Exception ex)
            {
                var build = "try/catch at Abstractions.cs updateChartOnTimeStepChange(LiveCharts.SeriesCollection seriesCollection)" + Environment.NewLine;
                build += abstractionsNamespace.Abstractions.ExceptionDetails(ex);
                DEBUG_writeFile(build);
            }
        }



        static internal void updateAllYAxis()
        {
            try
            {
                // Invoke blocks until the lambda finishes, so exceptions thrown on the UI thread
                // reach the catch below.
                LiveChartsProject.globals.Window1_instance.Dispatcher.Invoke(new Action(() =>
                {
                    // The dynamic list lets different plot classes share the logYAxis member; a
                    // plot without it raises a runtime binder exception, which is logged.
                    foreach (var instance in new List<dynamic>
                    {
                        LiveChartsProject.globals.max_plot_plotInstance,
                        LiveChartsProject.globals.netSources_PlotInstance,
                    })
                    {
                        // NaN limits let LiveCharts autoscale, and a step of 1 puts one separator
                        // per power of ten on the log axis.
                        instance.logYAxis.MinValue = double.NaN;
                        instance.logYAxis.MaxValue = double.NaN;
                        instance.logYAxis.Separator.Step = 1;
                    }

                    foreach (var instance in new List<dynamic>
                    {
                        LiveChartsProject.globals.spot_plotInstance,
                        LiveChartsProject.globals.whole_domain_max_plotInstance,
                        LiveChartsProject.globals.whole_domain_min_plotInstance,
                    })
                    {
                        for (int k = 0; k < LiveChartsProject.globals.dataStore.NumberOfVariables; k++)
                        {
                            instance.AxisYCollection[k].MinValue = double.NaN;
                            instance.AxisYCollection[k].MaxValue = double.NaN;
                        }
                    }

                    // The residual axis floor sits two decades below resfac: resfac 0.0005 gives
                    // log10 about -3.3, ceiling -3, minus 2 = -5.
                    LiveChartsProject.globals.residual_plotInstance.logYAxis.MinValue = Math.Ceiling(Math.Log10(LiveChartsProject.globals.dataStore.resfac)) - 2;
                    LiveChartsProject.globals.residual_plotInstance.logYAxis.MaxValue = double.NaN;
                    LiveChartsProject.globals.residual_plotInstance.logYAxis.Separator.Step = 1;
                }));

            }
            catch (Exception ex)
            {
                var build = "try/catch at Abstractions.cs in  updateAllYAxis()" + Environment.NewLine;
                build += abstractionsNamespace.Abstractions.ExceptionDetails(ex);
                DEBUG_writeFile(build);
            }


        }





    }
}
