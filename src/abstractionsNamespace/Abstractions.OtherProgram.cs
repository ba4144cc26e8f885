// Out of the build (see README): these two members come from another program. They use
// members this program has no place for, and the fitting versions are updateDataGrid in
// Abstractions.10.cs and addToChart in Abstractions.11.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using LiveCharts;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        /// <summary>
        /// plot_instance is dynamic, so each member used below (Dispatcher, dataGrid, showUnits,
        /// GetAllWindows) is looked up at run time and a missing one throws inside the callback.
        /// The await ends once the callback has run on the plot's dispatcher at Render priority,
        /// but not the title updates it queues.
        /// </summary>
        static internal async Task updateDataGrid(dynamic plot_instance, List<dataGrid> data)
        {
            await plot_instance.Dispatcher.InvokeAsync(new Action(() =>
            {
                plot_instance.dataGrid.IsReadOnly = false;
                plot_instance.dataGrid.DataContext = data;
                plot_instance.dataGrid.IsReadOnly = true;

                // Columns 0 to 2 are used by index, so the grid needs at least three columns.
                // Columns 1 and 2 are hidden on every call, and showUnits only adds width limits.
                plot_instance.dataGrid.Columns[1].Visibility = Visibility.Hidden;
                plot_instance.dataGrid.Columns[2].Visibility = Visibility.Hidden;
                if (plot_instance.showUnits == true)
                {                    
                    plot_instance.dataGrid.Columns[2].MinWidth = 15;
                    plot_instance.dataGrid.Columns[2].MaxWidth = 40;                    
                    plot_instance.dataGrid.Columns[0].MinWidth = 200;
                }

                var allDataGrids = plot_instance.GetAllWindows();

                foreach (System.Windows.Window window in allDataGrids)
                {
                    // Each open window is matched by its current title against the stored modified
                    // names. A window whose title matches none of them keeps its title.
                    switch (window.Title.ToString())
                    {
                        // Case labels must be compile-time constants, so these globals members are
                        // const strings.
                        case LiveChartsProject.globals.WS_ModifiedName:
                            {
                                window.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    // The rename is queued on that window's own dispatcher. The
                                    // stored name's first character is upper-cased and the rest
                                    // kept, e.g. "flask" becomes "Flask". First() throws on an
                                    // empty name.
                                    window.Title = "Eppendorf Flask ( " + LiveChartsProject.globals.WS_Name.First().ToString().ToUpper() + LiveChartsProject.globals.WS_Name.Substring(1) + " )";

                                }), System.Windows.Threading.DispatcherPriority.Render);
                                break;
                            }
                        case LiveChartsProject.globals.Wholedomain_ModifiedName:
                            {
                                window.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    window.Title = "Whole Domain ( " + LiveChartsProject.globals.Wholedomain_Name.First().ToString().ToUpper() + LiveChartsProject.globals.Wholedomain_Name.Substring(1) + " )";
                                }), System.Windows.Threading.DispatcherPriority.Render);
                                break;
                            }
                        case LiveChartsProject.globals.EF_ModifiedName:
                            {
                                window.Dispatcher.InvokeAsync(new Action(() =>
                                {
                                    window.Title = "Eppendorf Flask ( " + LiveChartsProject.globals.EF_Name.First().ToString().ToUpper() + LiveChartsProject.globals.EF_Name.Substring(1) + " )";
                                }), System.Windows.Threading.DispatcherPriority.Render);
                                break;
                            }
                    }
                }


            }), System.Windows.Threading.DispatcherPriority.Render);

        }

        static internal async Task addToChart(dynamic plot_instance, string VALUE, SeriesCollection seriesCollection)
        {
            await plot_instance.Dispatcher.InvokeAsync(new Action(() =>
            {
                if(plot_instance != LiveChartsProject.globals.residual_plotInstance)
                    plot_instance.markDataStoreForPlotUpdate();

                // The series chosen by residual_plot_variableNumber is put on the first Y axis
                // before its value is appended. That axis is titled with the same variable's name
                // plus " residual", e.g. "P1 residual".
                seriesCollection[LiveChartsProject.globals.residual_plot_variableNumber].ScalesYAt = 0;
                seriesCollection[LiveChartsProject.globals.residual_plot_variableNumber].Values.Add(Convert.ToDouble(VALUE));
                plot_instance.chart1.AxisY[0].Title = String.Concat(LiveChartsProject.globals.dataStore.VariableNames[LiveChartsProject.globals.residual_plot_variableNumber], " residual");
            }), System.Windows.Threading.DispatcherPriority.Render);

        }
    }
}
