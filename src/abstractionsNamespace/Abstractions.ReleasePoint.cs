/*
 * Captures the six global plot instances one after another by passing each, with the caller's
 * special flag, to ScreenShot, and counts the captures whose tasks completed. When special is 1
 * and a main window exists, it then signals the native wrapper on that window's thread.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using LiveChartsProject;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using System.Threading.Tasks;
using Microsoft.Win32;
using System.Windows.Threading;




namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {    

        public static async Task<int> releasePointWrapperMethod(int special)
        {
            Window1.ResetStatusBarTitle();
            // The list is dynamic, so the different plot types can share one loop, and its order
            // sets the capture order.
            List<dynamic> plot_instances_list = new List<dynamic>();
            plot_instances_list.Add(globals.spot_plotInstance);
            plot_instances_list.Add(globals.residual_plotInstance);
            plot_instances_list.Add(globals.whole_domain_max_plotInstance);
            plot_instances_list.Add(globals.whole_domain_min_plotInstance);
            plot_instances_list.Add(globals.max_plot_plotInstance);
            plot_instances_list.Add(globals.netSources_PlotInstance);


            int i_count = 0;
            foreach(var plotInstance in plot_instances_list)
            {
                var task = Abstractions.ScreenShot(plotInstance, special);
                // Awaiting inside the loop keeps the captures sequential rather than overlapping.
                await task;
                if (task.Status == TaskStatus.RanToCompletion)
                {
                    i_count++;
                }
            }
            if (special == 1 && globals.Window1_instance != null)
            {
                // Dispatcher.Invoke runs the callback synchronously on the window's UI thread.
                globals.Window1_instance.Dispatcher.Invoke(() =>
                {
                    cs_to_cpp_wrapper.callBackFunction(9);
                });
            }

            // If all six captures complete, this returns 6.
            return i_count;
        }

    }
}
