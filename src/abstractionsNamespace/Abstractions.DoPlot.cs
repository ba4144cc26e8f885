/*
 * Plots one value on a chart by awaiting its addition to a series collection, then refreshing the
 * x-axis, and writes any exception from either step to a debug file instead of letting it
 * propagate.
 */
using System;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;

using System.Linq.Expressions;
using System.Windows.Threading;
using LiveCharts.Wpf;

using LiveCharts;
using System.Runtime.CompilerServices;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {

        /// <summary>
        /// Because this is async void, callers cannot await it, and the chart update may finish
        /// after doPlot returns.
        /// </summary>
        private static async void doPlot(dynamic thisPointer, String VALUE, SeriesCollection seriesCollection)
        {
            try
            {
                // plotting a value in a chart is now a feature of this abstraction class
                await addToChart(thisPointer, VALUE, seriesCollection);
                // This runs only after addToChart completes, so the axis is updated after the new
                // point is added; it is skipped if adding throws.
                updateXAxis(thisPointer);
            }
            catch (Exception ex)
            {
                // The log entry records each argument's text, then appends the exception details.
                string STR = "try/catch at Abstractions.cs in AddChartandUpdateAxis(), thisPointer=" + thisPointer.ToString() + ", VALUE=" + VALUE.ToString() + ", seriesCollection=" + seriesCollection.ToString() + Environment.NewLine;
                STR += ExceptionDetails(ex);
                DEBUG_writeFile(STR);
            }

        }

    }
}
