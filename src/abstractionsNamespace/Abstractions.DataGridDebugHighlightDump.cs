/*
 * Builds the rows for a chart's side data grid from the latest sample stored under each key, and
 * carries each row's low and high forward by reading the grid's current rows back. It also appends
 * debug entries with process details and caller location to a log file when debugging is on, and
 * changes line thickness across all plot instances when a series or its legend entry is clicked.
 * Two methods switch the static earthFileDump flag, and ending a dump posts a status-bar update
 * through the window dispatcher. The static fields lastClickedLine, dataClickOnly and
 * earthFileDump keep state between calls.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LiveCharts;
using LiveCharts.Geared;
using LiveCharts.Wpf;
using LiveChartsProject;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        /// <summary>
        /// Populate the DataGrid which is on the side of the chart window
        /// </summary>
        /// <param name="VALUE">amplitude , original key on the dataStore.sortedValues</param>
        /// <param name="dataGridChart">The datagrid on the chart window ~ with columns Variable,Value,Low,High,Value Change</param>
        internal static async Task<List<dataGrid>> addValuesToDataGrid(string VALUE, dynamic dataGridChart)
        {
            // If an exception is thrown, the rows built so far are still returned.
            List<dataGrid> data = new List<dataGrid>();

            try
            {
                // ElementAt(i) walks Keys from the start each pass, so the row order follows the
                // key order of the dictionary.
                for (int i = 0; i < globals.dataStore.sortedValues[VALUE].Count; i++)
                {
                    var key = globals.dataStore.sortedValues[VALUE].Keys.ElementAt(i);
                    // Rows stay at "0" change when the grid is empty, when a key has only one
                    // sample, or when a step change resets the row.
                    string newVC = "0";

                    // Low and High start equal to the latest value and only widen when the grid
                    // already holds rows from an earlier call.
                    string LowerString = globals.dataStore.sortedValues[VALUE][key].Last().ToString("0.000e+00", System.Globalization.CultureInfo.InvariantCulture);
                    string higherString = globals.dataStore.sortedValues[VALUE][key].Last().ToString("0.000e+00", System.Globalization.CultureInfo.InvariantCulture);
                    float valueTemp = globals.dataStore.sortedValues[VALUE][key].Last();


                    // Example: the grid row holds Low "1.000e+00" and High "3.000e+00", and the
                    // latest value is 5. The row then becomes Low "1.000e+00" and High
                    // "5.000e+00".
                    if (dataGridChart.Items.Count != 0)
                    {
                        // Row i of the grid is assumed to match the i-th key of
                        // sortedValues[VALUE], so key order and count must not change between
                        // calls. The strings were written with "0.000e+00" in the invariant
                        // culture, so they are parsed with it to read the same decimal point back.
                        float valueLow = float.Parse(((dataGrid)dataGridChart.Items[i]).Low, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        float valueHigh = float.Parse(((dataGrid)dataGridChart.Items[i]).High, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                        LowerString = (Math.Min(valueLow, valueTemp)).ToString("0.000e+00", System.Globalization.CultureInfo.InvariantCulture);
                        higherString = (Math.Max(valueHigh, valueTemp)).ToString("0.000e+00", System.Globalization.CultureInfo.InvariantCulture);

                        // This is the second-to-last sample. With a single value per key the
                        // change stays "0".
                        if (globals.dataStore.sortedValues[VALUE][key].Count > 1)
                        {
                            float valueSecondToTheLast = globals
                                .dataStore
                                .sortedValues[VALUE][key][globals.dataStore.sortedValues[VALUE][key].Count - 2];
                            // Example: the latest value is 5 and the one before it is 3, giving
                            // "2.000e+00". This call passes no culture, so it formats with the
                            // current culture.
                            newVC = (valueTemp - valueSecondToTheLast).ToString("0.000e+00");
                        }

                        // When istepChange_boolean is set, the min/max and change worked out above
                        // are dropped. The row restarts from the latest value.
                        if (istepChange_boolean)
                        {
                            LowerString = globals.dataStore.sortedValues[VALUE][key].Last().ToString("0.000e+00", System.Globalization.CultureInfo.InvariantCulture);
                            higherString = globals.dataStore.sortedValues[VALUE][key].Last().ToString("0.000e+00", System.Globalization.CultureInfo.InvariantCulture);
                            newVC = "0";
                        }
                        
                    }

                    // Value is formatted with the current culture, while Low and High use the
                    // invariant culture.
                    data.Add(new dataGrid()
                    {
                        Variable = key,
                        Value = globals.dataStore.sortedValues[VALUE][key].Last().ToString("0.000e+00"),
                        Low = LowerString,
                        High = higherString,
                        ValueChange = newVC
                    });

                }
            }
            catch (Exception e)
            {
                string DATA = "try/catch at addValuesToDataGrid() Abstractions.cs , VALUE=" + VALUE + ", data= " +
                              data + "dataGridChart=" + dataGridChart.ToString() + Environment.NewLine;
                DATA += ExceptionDetails(e);
                DEBUG_writeFile(DATA);



                // The GUI reset is chosen by matching the text of the exception message, not its
                // type. It runs on whatever thread is executing this method.
                if (e.Message.Contains(
                    "The calling thread cannot access this object because a different thread owns it"))
                {
                    new ribbon().Reset_GUI_Click(new object(), new RoutedEventArgs());
                    DEBUG_writeFile("new LiveChartsProject.ribbon().Reset_GUI_Click(abc, efg) called");
                }
            }


            // All the work above runs synchronously on the caller's thread. Task.FromResult only
            // wraps the finished list, so the await completes at once.
            return await Task.FromResult(data);
        }




        /// <summary>
        /// Creates a debug to file
        /// </summary>
        internal static void DEBUG_writeFile(string input)
        {
            // When debugging is off, nothing is built or written.
            if (!ribbon.DebugOnOff) { return; }

            // A relative path, so the log lands in the process's current working directory.
            string filePath = "DEBUG_cs.log";
            string DATA = "DEBUGGER version: 0.0.5" + Environment.NewLine +
                          DateTime.Now.ToString() + Environment.NewLine +
                          "Common language runtime version: " + Environment.Version.ToString() +
                          Environment.NewLine +
                          "Memory mapped to process (MB): " + (Environment.WorkingSet / 1000000L).ToString() +
                          Environment.NewLine +
                          "PC has been turned on for: " + globals.time_h_m(TimeSpan.FromMilliseconds(Environment.TickCount).TotalMinutes) +
                          Environment.NewLine +
                          "Operative system: " + Environment.OSVersion + Environment.NewLine + Environment.NewLine;
            DATA += "Custom output" + Environment.NewLine + input + Environment.NewLine + Environment.NewLine;
            DATA += "StackTrace" + Environment.NewLine + Environment.StackTrace + Environment.NewLine;
            // Frame 0 is DEBUG_writeFile itself and frame 1 is its caller. The file name and line
            // number need debug symbols; without them they come back as null and 0.
            StackTrace stackTrace = new StackTrace(0, true);
            int levelUp = 1;
            string method_name = stackTrace.GetFrame(levelUp).GetMethod().DeclaringType.FullName + "." +
                                 stackTrace.GetFrame(levelUp).GetMethod().Name;
            string fileName = stackTrace.GetFrame(levelUp).GetFileName();
            int lineNumber = stackTrace.GetFrame(levelUp).GetFileLineNumber();
            DATA += "File name/line number/calling method for DEBUG_writeFile() " + Environment.NewLine +
                    fileName + "  / " + lineNumber.ToString() + " / " +
                    method_name + Environment.NewLine + "-----------------------------------------------------------------------------------------------"
                    + Environment.NewLine + Environment.NewLine;

            try
            {
                // AppendAllText creates the file if it does not exist. Any I/O failure is
                // swallowed, so logging never throws into the caller.
                System.IO.File.AppendAllText(filePath, DATA);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joins the message, source, inner exception text, HResult and stack trace, each on its
        /// own line, for the debug log.
        /// </summary>
        internal static string ExceptionDetails(Exception e)
        {
            return "Excetion message= " + e.Message + Environment.NewLine
                                        + "Expection source= " + e.Source + Environment.NewLine
                                        + "Inner Exection = " + e.InnerException + Environment.NewLine
                                        + "HResult (error number) = " + e.HResult + Environment.NewLine
                                        + "Execption Stack Trace = " + e.StackTrace + Environment.NewLine;
        }

        /// <summary>
        /// When user clicks a line - highlight it.
        /// When clicking on the legend/title highlight the appropriate line
        /// </summary>
        /// <param name="sender">cartesianChart containing LineSeries</param>
        /// <param name="chartPoint">object clicked by the user (LineSeries or title) </param>
        internal static void updateLinesOnClick(object sender = null, ChartPoint chartPoint = null, MouseButtonEventArgs e = null)
        {
            // Restores every series in every plot instance to thickness 2. Clearing
            // lastClickedLine makes the next click highlight again instead of toggling off. The
            // foreach cast assumes each series is a GLineSeries.
            void resetAllLines()
            {
                foreach (var plot_instance in Window1.plotInstanceList)
                {
                    foreach (GLineSeries series in plot_instance.SeriesCollection)
                    {
                        series.StrokeThickness = 2;
                    }
                }

                lastClickedLine = null;
            }

            GLineSeries clickedOnSeries = null;

            // Matches by Title across all plot instances, so series sharing the clicked title in
            // other charts are highlighted too. All other series are thinned to 0.25.
            void highlightALine()
            {
                foreach (var plot_instance in Window1.plotInstanceList)
                {
                    foreach (GLineSeries series in plot_instance.SeriesCollection)
                    {
                        if (series.Title != clickedOnSeries.Title)
                        {
                            series.StrokeThickness = 0.25;
                        }
                        else
                        {
                            series.StrokeThickness = 2;
                        }
                    }
                }

                lastClickedLine = clickedOnSeries.Title;
            }

            //highlight a line if user clicks on the line
            //takes precedance over highlight via legend (taking e.g. clicks)
            if (chartPoint != null)
            {
                // A second click on the already highlighted series resets all lines, so clicks
                // toggle the highlight.
                clickedOnSeries = (GLineSeries)chartPoint.SeriesView;
                // Marks that this click hit a data point. The mouse-event branch below then clears
                // the flag once instead of also treating the click as a legend click.
                dataClickOnly = true;
                if (lastClickedLine == clickedOnSeries.Title)
                {
                    resetAllLines();
                    return;
                }

                if (lastClickedLine != clickedOnSeries.Title)
                {
                    highlightALine();
                }
            }


            //highlight line when clicking on legend or its header
            if (e != null)
            {
                // Legend handling runs only when the click was not already handled as a data point
                // click.
                if (dataClickOnly != true)
                {
                    CartesianChart sender2 = (CartesianChart)sender;
                    if (sender2 == null) { return; }
                    Point mousePos = e.GetPosition(sender2);
                    // Hit test for a legend on the right edge, centred vertically. Example: chart
                    // 400 tall, legend 100 tall, so Y must lie between 150 and 250, and X must lie
                    // beyond ActualWidth minus the legend width.
                    if (mousePos.X > sender2.ActualWidth - sender2.ChartLegend.ActualWidth && (sender2.ActualHeight + sender2.ChartLegend.ActualHeight) / 2 > mousePos.Y && mousePos.Y > (sender2.ActualHeight - sender2.ChartLegend.ActualHeight) / 2)
                    {
                        // Treats legend rows as equal height. Example: legend 100 tall with 4
                        // series gives 25 per row; Y = 210 gives (210 - 150) / 25 = 2.4, floored
                        // to index 2, the third series.
                        var heightOfOneLine = sender2.ChartLegend.ActualHeight / sender2.Series.Count;
                        var clickedOnSeriesId = (int)Math.Floor((mousePos.Y - (sender2.ActualHeight - sender2.ChartLegend.ActualHeight) / 2) / heightOfOneLine);
                        clickedOnSeries = (GLineSeries)sender2.Series[clickedOnSeriesId];

                        if (lastClickedLine == clickedOnSeries.Title)
                        {
                            resetAllLines();
                            return;
                        }

                        if (lastClickedLine != clickedOnSeries.Title)
                        {
                            highlightALine();
                            return;
                        }
                    }
                    else
                    {
                        // A click anywhere outside the legend area clears the highlight.
                        resetAllLines();
                    }
                }
                else
                {
                    dataClickOnly = false;
                }

            }
        }



        /// <summary>
        /// Will change csearthFileDump from false to true if earthFileDump is false
        /// </summary>
        public static bool csStartFileDump()
        {
            // Returns true in every case, whether or not the flag was already set.
            if (earthFileDump == false)
            {
                earthFileDump = true;
            }

            return earthFileDump;
        }
        /// <summary>
        /// Will change csearthFileDump from true to false
        /// Also, if earthFileDump was True before then update (threadsafe) statusBar_title
        /// </summary>
        public static bool csEndFileDump(int iSweep)
        {
            // Returns false in every case. BeginInvoke queues the status-bar change on the
            // window's UI thread, so this can be called from another thread; the label may update
            // after the method has returned.
            if (earthFileDump == true)
            {
                globals.Window1_instance.Dispatcher.BeginInvoke((Action)(() =>
                {
                    globals.statusBarInstance.statusBar_title.Content = "Files last saved for sweep " + iSweep;
                }));

                earthFileDump = false;
            }

            return earthFileDump;
        }




    }
}
