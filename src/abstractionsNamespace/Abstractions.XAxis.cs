/*
 * Sets the chart's X-axis range by taking the first rule that applies. It autoscales when the data
 * end is reached or the sweep is zero, and leaves the axis alone while the zoom toggle is checked.
 * Otherwise it shows a trailing window if a sliding-window size is entered, or else a range from
 * zero sized by isweep. Ribbon reads and axis writes go through Dispatcher.Invoke on each
 * control's own dispatcher.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;

using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;

using Microsoft.Win32;



using System.Net.Mail;
using System.Timers;


using AvalonDock;
using AvalonDock.Layout;

using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Configurations;

using LiveChartsProject;


namespace abstractionsNamespace
{
    public partial class Abstractions : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// this_Pointer is dynamic and must expose Dispatcher, LVCaxisX and SeriesCollection, which
        /// are resolved at run time.
        /// </summary>
        internal static void updateXAxis(dynamic this_Pointer)
        {
            if (globals.endReached() | globals.getCurrentSweep() == 0)
            {
				updateAllYAxis();
                this_Pointer.Dispatcher.Invoke(new Action(() => {
                    // NaN for both bounds lets LiveCharts autoscale the axis to the data.
                    this_Pointer.LVCaxisX.MinValue = double.NaN;
                    this_Pointer.LVCaxisX.MaxValue = double.NaN;
                }));
                return;
            }
            bool checkedYN = false;
            int slidingWindow = 0;
            // Both values are copied out inside the ribbon's dispatcher call. Text that does not
            // parse leaves slidingWindow at 0, which turns the window off.
            globals.ribbon_instance.Dispatcher.Invoke(() =>
            {
                checkedYN = globals.ribbon_instance.zoomToggle.IsChecked.Value;
                Int32.TryParse(globals.ribbon_instance.slidingWindowTextBox.Text, out slidingWindow);
            });
            // A checked zoom toggle keeps whatever range is currently set.
            if (checkedYN)
            {
                return;
            }
            if (slidingWindow > 0)
            {
                this_Pointer.Dispatcher.Invoke(new Action(() =>
                {
                    // Example: 250 points and a window of 100 give a minimum of 150 with the
                    // maximum autoscaled. With 40 points the result is -60, so the axis is pinned
                    // to 0..100 instead.
                    int minValue = this_Pointer.SeriesCollection[0].Values.Count - slidingWindow;
                    if (minValue < 0)
                    {
                        this_Pointer.LVCaxisX.MinValue = 0;
                        this_Pointer.LVCaxisX.MaxValue = slidingWindow;
                    }
                    else
                    {
                        this_Pointer.LVCaxisX.MaxValue = double.NaN;
                        this_Pointer.LVCaxisX.MinValue = minValue;
                    }

                }));
                return;
            }
			int currentSweep = globals.dataStore.lsweep;
			// An isweep below 10 matches no branch and leaves the axis unchanged. Example: isweep
			// 50 and lsweep 30 give 0..30.
			if (globals.dataStore.isweep >= 10 & globals.dataStore.isweep < 100)
			{
				int displaySweeps = 100;
				this_Pointer.Dispatcher.Invoke(new Action(() =>
				{
					this_Pointer.LVCaxisX.MinValue = 0;
					this_Pointer.LVCaxisX.MaxValue = Math.Min(displaySweeps, currentSweep);
				}
				));
				return;
			}
			if (globals.dataStore.isweep >= 100 & globals.dataStore.isweep < 1000)
			{
				int displaySweeps = 1000;
				this_Pointer.Dispatcher.Invoke(new Action(() =>
				{
					this_Pointer.LVCaxisX.MinValue = 0;
					this_Pointer.LVCaxisX.MaxValue = Math.Min(displaySweeps, currentSweep);
				}
				));
				// Zoom out 
				return;
			}
			if (globals.dataStore.isweep >= 1000)
			{
				this_Pointer.Dispatcher.Invoke(new Action(() =>
				{
					this_Pointer.LVCaxisX.MinValue = 0;
					this_Pointer.LVCaxisX.MaxValue = currentSweep;
				}
				));
				// Zoom out 
				return;
			}
		} // updateXAxis
                       
	}
}
