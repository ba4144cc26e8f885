/*
 * Builds and refreshes LiveCharts line charts from globals.dataStore. addLogChart or
 * addMultiAxisChart creates one geared series per variable, with either one log axis or one hidden
 * y axis per series, and initalizationExtrasMultiY prepares the collections and data grid.
 * plotsGeneral is called repeatedly: it waits, handles pending time-step changes for a fixed
 * number of passes, appends readings once a sweep exists, and at the end replaces series contents
 * with the full sorted data. Series are matched to variables and data keys by index, so series
 * order must follow variable order.
 */
using LiveChartsProject;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Geared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows;
using System.Drawing;
using System.Windows.Threading;

namespace abstractionsNamespace
{
    public partial class Abstractions : System.Windows.Controls.UserControl
    {
        #pragma warning disable CA1416 // Validate platform compatibility

        internal static void AddChartandUpdateAxis(dynamic thisPointer, String VALUE, SeriesCollection seriesCollection) 
            {

                //do stuff to update chart: append the readings each series still lacks, then the axis
                doPlot(thisPointer, VALUE, seriesCollection);
            }

        internal static void addLogChart(dynamic thisPointer, SeriesCollection seriesCollection, LogarithmicAxis logYAxis)
        {

            // The collections are bound to WPF controls, so they are changed on the control's
            // dispatcher; Invoke blocks until the work is done.
            thisPointer.Dispatcher.Invoke((Action)(() =>
            {
                for (int i = 0; i < globals.dataStore.NumberOfVariables; i++)
                {
                    // Series i holds variable i, the index plotsGeneral relies on when it reloads
                    // data.
                    seriesCollection.Add(new GLineSeries()
                    {
                        Title = globals.dataStore.Variable[i],
                        Values = new GearedValues<float>().WithQuality(Quality.Low),
                        LineSmoothness = 0, //0=straight lines, 1 - very smooth and will look all loopy-curvy 
                        Fill = System.Windows.Media.Brushes.Transparent, //This to remove shadowing under line
                        PointGeometry = null,
                        StrokeThickness = 2
                    });
                }
                // Axis values are log10 units, so an axis value of 3 shows as 10^3, "1.000e+03".
                logYAxis.LabelFormatter = value => Math.Pow(10, value).ToString("0.000e+00");
                // A step of 1 places one separator per power of ten.
                logYAxis.Separator.Step = 1;
                setLightColorScheme(thisPointer);
            }));
        }

        //this func. doesn't work with log scale with 2 or more y axis chart
        internal static void addMultiAxisChart(dynamic thisPointer, SeriesCollection SeriesCollection, AxesCollection axesCollection)
        {
            try
            {
                thisPointer.Dispatcher.Invoke((Action)(() =>
                {
                    for (int i = 0; i < globals.dataStore.NumberOfVariables; i++)
                    {
		            // ScalesYAt = i ties series i to axis i, which is added in the same pass just
		            // below.
		            SeriesCollection.Add(new GLineSeries()
                    {
                        Title = globals.dataStore.Variable[i],
			            Values = new GearedValues<float>().WithQuality(Quality.Low),
                        LineSmoothness = 0, //0=straight lines, 1 - very smooth and will look all loopy-curvy 
                        Fill = System.Windows.Media.Brushes.Transparent, //This to remove shadowing under line
                        PointGeometry = null,
                        StrokeThickness = 2,
                        ScalesYAt = i
                    });
                        // Labels are hidden because every series has its own axis; the formatter
                        // would show 1500 as "1.500e+03".
                        axesCollection.Add(new Axis()
                        {
                            ShowLabels = false,
                            LabelFormatter = value => value.ToString("0.000e+00")
                        });

                        // Indexing by i assumes axesCollection was empty beforehand; otherwise i
                        // would reach an earlier axis.
                        axesCollection[i].Separator.IsEnabled = true; //shows separator lines
                    }
                    setLightColorScheme(thisPointer);
                }));
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a failure part way leaves whatever
                // series and axes were already added.
                string DEBUG_writeFileInfo = "try/catch at Abstractions.cs addMultiAxisChart()" + Environment.NewLine;
                DEBUG_writeFileInfo += ExceptionDetails(ex);
                DEBUG_writeFile(DEBUG_writeFileInfo);
            }
        }

        //Main loop for outputs 
        internal static void plotsGeneral(dynamic thisPointer, string value, SeriesCollection seriesCollection)
        {
            try
            {
                globals.sleep(); //time to update values

                //variables
                int istepChange_updates = 6;

                //Update visualization from modifications - two steps, first inputs from visualization ---> let main execution know/apply it 
                globals.istepChange_event -= Globals_istepChange_event; // subscribed once, however many passes
                globals.istepChange_event += Globals_istepChange_event;

                // The counter only advances on unpaused passes, so the flag stays set until six
                // refreshes have happened while running.
                if (istepChange_boolean && !earthIsPaused)
                {
                    updateChartOnTimeStepChange(seriesCollection);
                    istepChange_counter++;
                }

                //clears boolean after a number of updates following a time step change
                if (istepChange_counter == istepChange_updates)
                {
                    // A new step-change event during these passes keeps the flag true but does not
                    // restart the count.
                    istepChange_counter = 0;
                    istepChange_boolean = false;
                }

                //Update chart only after there's something to update with
                if (globals.getCurrentSweep() > 0)
                    AddChartandUpdateAxis(thisPointer, value, seriesCollection);

                //conditions to update chart additionally
                if (globals.endReached())
                {
                    // Key i is loaded into series i, so the key order must match the series order.
                    List<string> variableNames_Keys = globals.dataStore.sortedValues[value].Keys.ToList();
                    int variableCount = variableNames_Keys.Count();

                    for (int i = 0; i < variableCount; i++)
                    {
                        List<float> temporaryList = globals.dataStore.sortedValues[value][variableNames_Keys[i]];
                        // Cast gives the sequence of objects that the untyped Values collection
                        // takes.
                        var range_toAdd = temporaryList.Cast<object>();
                        // The lambda captures i, which is still current because Invoke waits;
                        // Clear then AddRange replaces the series with the full data instead of
                        // appending to it.
                        thisPointer.Dispatcher.Invoke((Action)(() =>
                        {
                            (seriesCollection[i].Values).Clear();
                            (seriesCollection[i].Values).AddRange(range_toAdd);
                        }));
                    }
                    // The x axis is updated once, after every series has been reloaded.
                    updateXAxis(thisPointer);
                }
            }
            catch (Exception ex)
            {
                string DEBUG_writeFileInfo = "try/catch at Abstractions.cs plotsGeneral()" + Environment.NewLine;
                DEBUG_writeFileInfo += ExceptionDetails(ex);
                DEBUG_writeFile(DEBUG_writeFileInfo);
            }
        }

        /// <summary>
        /// The handler only sets the flag; the chart update happens on a later plotsGeneral pass.
        /// </summary>
        private static void Globals_istepChange_event()
        {
            istepChange_boolean = true;
        }

        internal static void initalizationExtrasMultiY(dynamic thisPointer)
        {
            try
            {
                // New collections replace any earlier ones, so series and axes must be added after
                // this call.
                thisPointer.SeriesCollection = new LiveCharts.SeriesCollection();
                thisPointer.AxisYCollection = new LiveCharts.Wpf.AxesCollection();
                setLightColorScheme(thisPointer);
                System.Windows.Controls.DataGrid grid = thisPointer.dataGridChart;
                // Column headers come from LanguageManager and are rebuilt whenever its properties
                // change.
                grid.AutoGeneratingColumn += LanguageManager.DataGridAutoGeneratingColumn;
                LanguageManager.Instance.PropertyChanged += (s, e) => LanguageManager.RefreshDataGridHeaders(grid);

                // Bindings then resolve against the control's own properties, such as
                // SeriesCollection and AxisYCollection.
                thisPointer.DataContext = thisPointer;
            }
            catch (Exception ex)
            {
                string DEBUG_writeFileInfo = "try/catch at Abstractions.cs initalizationExtrasMultiY()" + Environment.NewLine;
                DEBUG_writeFileInfo += ExceptionDetails(ex);
                DEBUG_writeFile(DEBUG_writeFileInfo);
            }
        }
    }
}
