/*
 * Appends values that have not been plotted yet from the shared data store to LiveCharts series,
 * working on the plot's UI dispatcher. For each variable index i, series i is compared with the
 * stored list for VALUE and that variable, and only the missing tail is copied. Errors are written
 * to a debug file, not rethrown, so a bad slice leaves that series unchanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        private static async Task addToChart(dynamic plot_instance, string VALUE, LiveCharts.SeriesCollection seriesCollection)
        {
            // These captured locals are reassigned on each pass, so no value carries over from one
            // variable to the next.
            int chartLen = 0, diff = 0;
            try
            {
                //for the case where there's multiple chart variables
                for (int i = 0; i < LiveChartsProject.globals.dataStore.Variable.Count(); i++)
                {
                    // The loop awaits each dispatch before moving on, so its body finishes before i
                    // changes, and an exception in it reaches the catch below.
                    await plot_instance.Dispatcher.InvokeAsync(new Action(() =>
                    {
                        chartLen = seriesCollection[i].Values.Count;

                        // Stored count minus plotted count: with 30 stored values and 10 points
                        // shown, diff is 15... no, 20.
                        diff = LiveChartsProject.globals.dataStore.sortedValues[VALUE][LiveChartsProject.globals.dataStore.Variable[i]].Count - seriesCollection[i].Values.Count;

                        if (diff == 0)
                        {
                            // Exits only this dispatched lambda, so the loop still goes on to the
                            // next variable.
                            return;
                        }
                        // With istep 2, 30 stored, 10 plotted and sweepAtLastistepChange 5, diff
                        // becomes 15 and chartLen 15, so GetRange(15, 15) takes indexes 15 to 29.
                        if (LiveChartsProject.globals.dataStore.istep > 1)
                        {
                            diff -= LiveChartsProject.globals.dataStore.sweepAtLastistepChange;
                            chartLen += LiveChartsProject.globals.dataStore.sweepAtLastistepChange;
                        }

                        var range = new System.Collections.Generic.List<float>(); //List general types
                        try
                        {
                            // If chartLen plus diff runs past the list or diff is negative,
                            // GetRange throws and range stays the empty list, so nothing is added.
                            range = LiveChartsProject.globals.dataStore.sortedValues[VALUE][LiveChartsProject.globals.dataStore.Variable[i]].GetRange(chartLen, diff); //chartLen=the length of the graph already, diff= the number of new values to plot
                        }
                        catch (Exception f){
                            string v = ("try/catch at Abstractions.cs, chartLen=" + chartLen.ToString() + ", diff=" + (diff).ToString() +", sortedList.Count=" + LiveChartsProject.globals.dataStore.sortedValues[VALUE][LiveChartsProject.globals.dataStore.Variable[i]].Count + Environment.NewLine);
                            v += ExceptionDetails(f);
                            DEBUG_writeFile(v);
                        }
                        var enumerableRange = range.Cast<object>(); //seriesCollection[i].Values.AddRange() accepts only IEnumerable<object>
                        try //orange exception: "AddRange() complains that parameter range needs to be not null" 
                        {
                            seriesCollection[i].Values.AddRange(enumerableRange); 
                        }
                        catch(Exception f)
                        {
                            string v = "try/catch on seriesCollection[i].Values.AddRange(range_toAdd), abstraction.cs ";
                            v += ExceptionDetails(f);
                            DEBUG_writeFile(v);
                        }
                    }));
                }
            }
            catch (Exception f)
            {
                // Reached by failures outside the two inner catches, such as a series or variable
                // index that is out of range.
                string v = "This is coming from Abstractions.addToChart() where new values should be added to the seriesCollection objects" + Environment.NewLine+"plot_instance=" + plot_instance.ToString() + ", VALUE=" + VALUE.ToString() + ", seriesCollection=" + seriesCollection.ToString() + Environment.NewLine;
                v += ExceptionDetails(f);
                DEBUG_writeFile(v);
            }
        }
    }
}
