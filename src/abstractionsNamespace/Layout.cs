using LiveCharts.Wpf;
using LiveCharts.Wpf.Charts.Base;
using LiveChartsProject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Serialization;
using static LiveChartsProject.globals;
using static abstractionsNamespace.Abstractions;
using System.Timers;
using System.Security.Policy;
using AvalonDock.Layout;
using AvalonDock.Layout.Serialization;
using Microsoft.Win32;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        public partial class Layout
        {
            public List<Plots> plotLayouts { get; private set; }
            public Window_layoutClass windowLayout { get; private set; }
            public XmlLayoutSerializer avalonDockLayout { get; private set; }
        }

        internal class dataGrid
        {
            public string Variable { get; set; }
            public string Value { get; set; }
            public string Low { get; set; }
            public string High { get; set; }
            public string ValueChange { get; set; }
        }

        /// <summary>
        /// Sets layoutLoaded before deserializing so the manual-restart prompt stays hidden while
        /// the layout is applied. Any failure is logged through DEBUG_writeFile and not rethrown,
        /// so callers cannot tell whether loading succeeded.
        /// </summary>
        internal async static Task LoadLayoutFile(string filePath)
        {
            try
            {
                layoutLoaded = true; // setting this true so manual-restart prompt does not show up during setup     

                Layout newLayout = new Layout();

                await newLayout.DeserializeLayout(filePath);
            }
            catch(Exception e)
            {
                string msg = "try/catch at loadLayoutFile()" + Environment.NewLine;
                msg += ExceptionDetails(e);
                DEBUG_writeFile(msg);
            }
        }

        /// <summary>
        /// With no dialog, the layout goes to "Layout.xml" relative to the current working
        /// directory. With a dialog, its FileName is used as it stands.
        /// </summary>
        internal static void SaveLayoutFile(Microsoft.Win32.SaveFileDialog saveFileDialog = null)
        {
            string filePath = "Layout.xml";

            if (saveFileDialog != null)
                filePath = saveFileDialog.FileName;

            Layout newLayout = new Layout();
            newLayout.SerializeLayout(filePath);
        }

        // special = 0 or 2: selects the plot's tab first
        // special = 1: return true w/o changing tab-selected
        internal async static Task<bool> ScreenShot(dynamic this_Pointer, int special = 0) // screenshot context menu clicked for specific plot
        {
            if (spot_plotInstance == null || !this_Pointer.IsInitialized ||
                this_Pointer.SeriesCollection.Count < 1)
                return false; // don't do anything if uninitialized

            // Records the pause state before forcing a pause. Only a view that was running gets
            // resumed, so a user's own pause survives the screenshot.
            bool wasPaused = earthIsPaused;
            csTogglePause();

            // Disabling the button through Dispatcher.Invoke blocks until the UI thread applies
            // it, so it is disabled before any capture starts.
            ribbon_instance.Dispatcher.Invoke(() =>
            {
                ribbon_instance.screenShotButton.IsEnabled = false;
            });

            dockingManager_instance.Dispatcher.Invoke(() =>
            { // if someone does some weird mid-animation stuff then this could go out of sync
                dockingManager_instance.SetDockingManagerReferenceAgain();
            });

            // Keys are the plot instances themselves, so the lookup matches by object. Only these
            // six plots map to a tab.
            System.Collections.Hashtable hashOfAllLayouts = new Hashtable
            {
                { spot_plotInstance, dockingManager_instance.spot_plot_layout },
                { residual_plotInstance, dockingManager_instance.residual_plot_layout },
                { whole_domain_max_plotInstance, dockingManager_instance.whole_domain_max_plot_layout },
                { whole_domain_min_plotInstance, dockingManager_instance.whole_domain_min_plot_layout },
                { max_plot_plotInstance, dockingManager_instance.max_plot_layout },
                { netSources_PlotInstance, dockingManager_instance.netSources_plot_layout }
            };

            // Hashtable returns null for a key it does not hold, so any other plot gets no layout
            // here.
            LayoutDocument matchingLayout = (LayoutDocument)hashOfAllLayouts[this_Pointer]; // get the layout that contains the corresponding plot this_Pointer

            if (special == 0 || special == 2)
            { // bring the tab to the front
                dockingManager_instance.Dispatcher.Invoke(() =>
                {
                    try
                    {
                        matchingLayout.IsSelected = true; // select this tab
                    }
                    catch(Exception e)
                    {
                        Console.Write(e.ToString()); // if this ain't here, usually multiple calls in short time produce an exception
                        // because every time the raibbon buttons are spammed quickly, screenShot() is not paused
                        // and so it has to wait for busy dockingManager_instance.
                        // gets caught and passes - no harm no foul. but still concerning
                    }
                });

                // A fixed 100 ms wait on the calling thread gives the selected tab time to settle.
                Thread.Sleep(100);
            }

            // In mode 1, an unselected tab means no capture. The button and pause state are still
            // restored before returning true.
            if (special == 1 && matchingLayout.IsSelected == false)
            {
                ribbon_instance.Dispatcher.Invoke(() =>
                {
                    ribbon_instance.screenShotButton.IsEnabled = true;
                });

                if (wasPaused == false)
                {
                    csToggleResume();
                }

                return true; // super fast! :D
            }

            this_Pointer.Dispatcher.Invoke(new Action(() => new ChartCaptureScope(this_Pointer, special).CaptureAndSave()));
            // Invoke is synchronous, so the button is re-enabled only after the capture has
            // returned.
            ribbon_instance.Dispatcher.Invoke(new Action(delegate { ribbon_instance.screenShotButton.IsEnabled = true; }));
            if (wasPaused == false)
            {
                csToggleResume();
            }

            return true;
        }

        /// <summary>
        /// Returns -1 when the spot plot is not ready. Otherwise it returns how many tabs were
        /// visited, which is 6 for this table.
        /// </summary>
        internal async static Task<int> screenShotAll(int special = 0)
        {
            if (spot_plotInstance == null || !spot_plotInstance.IsInitialized ||
                spot_plotInstance.SeriesCollection.Count < 1)
                return -1; // don't do anything if uninitialized

            bool wasPaused = earthIsPaused;
            csTogglePause();

            ribbon_instance.Dispatcher.Invoke(() =>
            {
                ribbon_instance.screenShotButton.IsEnabled = false;
            });

            dockingManager_instance.Dispatcher.Invoke(() =>
            { // if someone does some weird mid-animation stuff then this could go out of sync
                dockingManager_instance.SetDockingManagerReferenceAgain();
            });

            System.Collections.Hashtable hashOfAllLayouts = new Hashtable
            {
                { spot_plotInstance, dockingManager_instance.spot_plot_layout },
                { residual_plotInstance, dockingManager_instance.residual_plot_layout },
                { whole_domain_max_plotInstance, dockingManager_instance.whole_domain_max_plot_layout },
                { whole_domain_min_plotInstance, dockingManager_instance.whole_domain_min_plot_layout },
                { max_plot_plotInstance, dockingManager_instance.max_plot_layout },
                { netSources_PlotInstance, dockingManager_instance.netSources_plot_layout }
            };
            int tabCounter = 0;
            // Hashtable does not keep insertion order, so tabs are visited and numbered in hash
            // order, not the order listed above.
            foreach (object this_Pointer in hashOfAllLayouts.Keys)
            {
                LayoutDocument matchingLayout = (LayoutDocument)hashOfAllLayouts[this_Pointer]; // get the layout that contains the corresponding plot this_Pointer

                if (special == 0 || special == 2)
                { // bring the tab to the front
                    dockingManager_instance.Dispatcher.Invoke(() =>
                    {
                        try
                        {
                            matchingLayout.IsSelected = true; // select this tab
                            dockingManager_instance.UpdateLayout(); // lay the tab out so the capture sees its size
                        }
                        catch (Exception e)
                        {
                            Console.Write(e.ToString()); // if this ain't here, usually multiple calls in short time produce an exception
                                                         // because every time the raibbon buttons are spammed quickly, screenShot() is not paused
                                                         // and so it has to wait for busy dockingManager_instance.
                                                         // gets caught and passes - no harm no foul. but still concerning
                        }
                    });
                }

                // In mode 1, as in ScreenShot, an unselected tab is not captured.
                if (special != 1 || matchingLayout.IsSelected)
                    dockingManager_instance.Dispatcher.Invoke(new Action(() => new ChartCaptureScope(this_Pointer, special).CaptureAndSave()));
                // Counts every tab visited, whether or not a file was written for it.
                tabCounter += 1;
            }
            ribbon_instance.Dispatcher.Invoke(new Action(delegate { ribbon_instance.screenShotButton.IsEnabled = true; }));
            if (wasPaused == false)
            {
                csToggleResume();
            }

            return tabCounter;
        }
    }
}
