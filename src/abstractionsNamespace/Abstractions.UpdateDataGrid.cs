/*
 * Replaces the rows shown in a plot instance's data grid with the given list, running the change
 * on that instance's dispatcher and awaiting it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;

using System.Windows.Media.Animation;
using LiveChartsProject;

namespace abstractionsNamespace
{
    //#################################################
    public partial class Abstractions : System.Windows.Controls.UserControl
    {
        internal static async Task updateDataGrid(dynamic plot_instance, List<dataGrid> data)
        {
            try
            {
                // The grid is assigned and refreshed through the dispatcher, and plot_instance is
                // dynamic, so a missing member only fails at run time as an exception.
                await plot_instance.Dispatcher.InvokeAsync(new Action(() =>
                {
                    plot_instance.dataGridChart.ItemsSource = data;
                    plot_instance.dataGridChart.Items.Refresh();//this two lines updates the dataGrid in the MainWindow.xaml which shows all the channels and the times selected
                }));
            }
            catch (Exception exception_object)
            {
                // Failures are not rethrown: the message, with both arguments and the exception
                // details, goes to DEBUG_writeFile and the method returns normally.
                string exceptionMessage = "try/catch at updateDataGrid() Abstractions.cs , plot_instance=" + plot_instance.ToString() + " ,data=" + data.ToString() + Environment.NewLine;
                exceptionMessage += ExceptionDetails(exception_object);
                DEBUG_writeFile(exceptionMessage);
            }
        }
    }
}
