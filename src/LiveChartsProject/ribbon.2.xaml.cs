/*
 * Runs the ribbon toolbar of the chart window: each handler turns a ribbon click or toggle into a
 * call on the shared globals, Abstractions or cs_to_cpp_wrapper helpers. Run-control buttons pass
 * a globals.control value as an int to callBackFunction, while view toggles walk the plot
 * instances held in globals or Window1.plotInstanceList to change tooltips, zoom, colours and
 * axes. The sliding-window box, the zoom toggle and the GUI reset share one refit pattern: switch
 * zoom off, call updateXAxis for each plot, then call updateAllYAxis once. Layout save and load
 * pause the run around their modal file dialogs and resume it whichever way the dialog closes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

using LiveCharts;

using abstractionsNamespace;
using Wpf.CartesianChart.BasicLine;



namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for ribbon.xaml
    /// </summary>
    public partial class ribbon : UserControl
    {
        /// <summary>
        /// Static, so every ribbon instance shares it; the DEBUG_ON_OFF toggle handlers below set
        /// it true and false.
        /// </summary>
        public static bool DebugOnOff { get; set; }
        /// <summary>
        /// Holds globals.fpsHolder as it was when data tooltips were switched on, so the Unchecked
        /// handler can put that value back.
        /// </summary>
        private int fpsHolderLocal;

        /// <summary>
        /// Last accepted sliding-window value, shared across instances because it is static;
        /// invalid text typed into the box is replaced with this value.
        /// </summary>
        private static int slidingWindowTextBox_store;

        public ribbon()
        {
            InitializeComponent();

            // Registered with globals after InitializeComponent, so named controls such as
            // slidingWindowTextBox already exist when other code reaches the ribbon through
            // globals.
            globals.SET_ribbon_instance(this);

            Save_Results.ToolTip = "Brings up the menu to save results.";
            End_Job.ToolTip = "Stops the run and saves the latest results";
            Abort.ToolTip = "Kills the process.\r\n\r\nSimillar to using task manager and does not save results.";
            Reset_Relaxation.ToolTip = "Bring up settings menu to change relaxation and termination criterion.\r\n\r\nChanging relaxation appropriately as the simulation progresses can be helpful in achieving convergence.";
            Monitor_probe_location.ToolTip = "Change the probe location.\r\n\r\nThis will change the information displayed on 'Spot Value' chart.";
            screenShotButton.ToolTip = "";
            dockWindows.ToolTip = "Snaps all the floating windows back into their original docked locations.";
            pauseEarth.ToolTip = "Pauses the simulation.\r\n\r\nSaves the state of the simulation in memory and releases processors.";
            dataTooltipToggle.ToolTip = "Hovering over a graph will display additional information.\r\n\r\nThis may affect performance on some machines.";


        }

        //Buttons which set the global control state integer

        private void End_Job_Click(object sender, RoutedEventArgs e)
        {
            // Each run-control button casts its globals.control member to int and hands it to
            // callBackFunction; the handlers below follow the same pattern with a different
            // member.
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.End);
        }

        private void Save_Results_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.SaveResults);

        }

        private void Abort_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.Abort);
        }

        private void Stop_MultiRun_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.Stop_MultiRun);
        }

        private void Reset_Relaxation_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.Reset_Relaxation);
        }

        private void Monitor_probe_location_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.Monitor_probe_location);
        }

        private void Special_output_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction((int)globals.control.Special_output);
        }


        private void screenShotButton_Click(object sender, RoutedEventArgs e)
        {
            Abstractions.screenShotAll(0);//0 for interactive, 1 for every fps
        }

        private void screenShotButton_ToolTipOpening(object sender, System.Windows.Controls.ToolTipEventArgs e)
        {
            // Built each time the tooltip opens rather than in the constructor, so it shows
            // globals.dataStore.workingDir as it is at that moment.
            screenShotButton.ToolTip = "Takes a screenshot of all plotting displays.\r\n\r\nThe saved images can be found in the working directory:\r\n" + globals.dataStore.workingDir;
        }


        private void dockWindows_Click(object sender, RoutedEventArgs e)
        {
           Abstractions.dockAllPlots();
        }

        private void pauseEarth_Click(object sender, RoutedEventArgs e)
        {
            
            // Flips the pause state: resume when Abstractions reports a paused run, otherwise
            // pause it.
            if(Abstractions.earthIsPaused)
            {
                //if paused resume
                Abstractions.csToggleResume();
            }
            else if(!Abstractions.earthIsPaused)
            {
                Abstractions.csTogglePause();
            }
            
            


        }


        public void dataTooltipToggle_Checked(object sender, RoutedEventArgs e)
        {


            // Each of the six charts gets its own new DefaultTooltip; afterwards the current
            // fpsHolder is saved and replaced with 4 while tooltips stay on.
            globals.spot_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            globals.residual_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            globals.whole_domain_max_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            globals.whole_domain_min_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            globals.max_plot_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            globals.netSources_PlotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            fpsHolderLocal = globals.fpsHolder;

            globals.fpsHolder = 4;

        }

        private void dataTooltipToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            
            // A null DataTooltip removes hover tooltips from each chart; fpsHolder then returns to
            // the value saved when the toggle was checked.
            globals.spot_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            globals.residual_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            globals.whole_domain_max_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            globals.whole_domain_min_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            globals.max_plot_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            globals.netSources_PlotInstance.cartesian_chart_lvc.DataTooltip = null;
            globals.fpsHolder = fpsHolderLocal;


        }


        private void zoomToggle_Checked(object sender, RoutedEventArgs e)
        {
            // The window-size box is disabled while XY zoom is on, so it cannot be edited until
            // zoom is switched off again.
            slidingWindowTextBox.IsEnabled = false;

            foreach (var plotInstance in Window1.plotInstanceList)
            {
                plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.Xy;
            }
            
        }

        private void zoomToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            
                // Turning zoom off re-enables the box and refits every X axis per plot, then all Y
                // axes once, which discards any manual zoom.
                slidingWindowTextBox.IsEnabled = true;

            foreach (var plotInstance in Window1.plotInstanceList)
            {
                
                plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;

                Abstractions.updateXAxis(plotInstance);
            }
            
                Abstractions.updateAllYAxis();
            

            

        }


        private void slidingWindowTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Before the first sweep the text stays as typed and the stored value is left
            // unchanged.
            if(globals.getCurrentSweep() == 0)//we do not resize until after the first time step
            {
                return;
            }

            int newSlider;
            // TryParse leaves newSlider at 0 when it fails, so non-numeric text falls into the
            // newSlider <= 0 branch. Example: "abc" or "-5" is replaced with the stored value, and
            // "00" parses to 0 but is not exactly "0", so it is reverted too.
            bool isNumeric = int.TryParse(slidingWindowTextBox.Text, out newSlider);


            // Only the exact text "0" is accepted as zero: it becomes the stored value and the box
            // is rewritten with it.
            if(slidingWindowTextBox.Text=="0")
            {
                slidingWindowTextBox_store = 0;
               
                slidingWindowTextBox.Text = slidingWindowTextBox_store.ToString();

                //update plots here
                if (globals.getCurrentSweep() > 1)
                {
                    foreach (var plotInstance in Window1.plotInstanceList)
                    {
                        plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                        Abstractions.updateXAxis(plotInstance);
                    }
                    Abstractions.updateAllYAxis();

                }
            }
            else if(newSlider <= 0)
            {
                //if not numeric or negative , revert to old
                slidingWindowTextBox.Text = slidingWindowTextBox_store.ToString();
            }
            else
            {
                // A positive value such as 25 turns zoom off, refits each X axis and then all Y
                // axes, and becomes the stored value for later reverts.
                foreach (var plotInstance in Window1.plotInstanceList)
                {
                    plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                    Abstractions.updateXAxis(plotInstance);
                }
                Abstractions.updateAllYAxis();

                slidingWindowTextBox_store = newSlider;
            }
 
        }


        public void Reset_GUI_Click(object sender, RoutedEventArgs e)
        {
            var dkm = globals.dockingManager_instance;
            // Each docked pane gets a newly constructed plot control, replacing the controls that
            // the docking manager held before.
            dkm.spot_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.spot_plot();
            dkm.whole_domain_max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_max_plot();
            dkm.whole_domain_min_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_min_plot();
            dkm.residual_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.residual_plot();
            dkm.max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.max_plot();
            dkm.netSources_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.netSources_plot();


            
            // Rebuilt from the globals fields after the new controls are placed, so later loops
            // over plotInstanceList use the instances globals holds at this point.
            Window1.plotInstanceList = new System.Collections.Generic.List<dynamic>() { globals.spot_plotInstance, globals.residual_plotInstance, globals.whole_domain_max_plotInstance, globals.whole_domain_min_plotInstance, globals.max_plot_plotInstance, globals.netSources_PlotInstance };
            // Stays disabled until the background task below re-enables it about six seconds
            // later, so resets cannot overlap.
            Reset_GUI.IsEnabled = false;


            // Runs off the UI thread so the sleeps do not freeze the window; each piece of UI work
            // goes back through Dispatcher.Invoke.
            System.Threading.Tasks.Task.Run(() =>
            {
                // Delays the zoom and axis refit by one second after the new controls are placed.
                System.Threading.Thread.Sleep(1000);


                globals.dockingManager_instance.Dispatcher.Invoke(() =>
                {
                    

                    foreach (var plotInstance in Window1.plotInstanceList)
                    {
                    
                        plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                        Abstractions.updateXAxis(plotInstance);
                    }
                    Abstractions.updateAllYAxis();

                });
                
                // After a further five seconds the button is re-enabled through the ribbon's own
                // dispatcher.
                System.Threading.Thread.Sleep(5000);


                this.Dispatcher.Invoke(() =>
                {
                    Reset_GUI.IsEnabled = true;
                });


            });
            



        }

       

        

        private void DEBUG_ON_OFF_Checked(object sender, RoutedEventArgs e)
        {
            DebugOnOff = true;
        }

        private void DEBUG_ON_OFF_Unchecked(object sender, RoutedEventArgs e)
        {
            DebugOnOff = false;
        }



        private void SaveLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            // Pauses the run before the modal dialog opens; both dialog outcomes below resume it.
            Abstractions.csTogglePause();

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();

            
            dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";


            bool? result = dlg.ShowDialog();

            if (result == true)
            {

                // Passes the dialog object itself, whereas the load handler passes a file name
                // string.
                Abstractions.SaveLayoutFile(dlg);
                Abstractions.csToggleResume();

            }
            else
            {
                Abstractions.csToggleResume();

            }


        }

        private void LoadLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            Abstractions.csTogglePause();
            // Replaced by the chosen path when the dialog is accepted.
            string streamXMLFile = "Layout.xml";

            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();


            dlg.Filter = "XML Files (*.xml)|*.xml|All Files (*.*)|*.*";


            var result = dlg.ShowDialog();

            if (result == true)
            {

                streamXMLFile = dlg.FileName;
                Abstractions.LoadLayoutFile(streamXMLFile);
                Abstractions.csToggleResume();


            }
            else
            {
                Abstractions.csToggleResume();
            }
        }

        private void autoLoadLayoutToggle_Checked(object sender, RoutedEventArgs e)
        {
            // Only records the choice in globals; no layout is loaded here.
            globals.loadLayoutOnStartUP = true;
        }

        private void autoLoadLayoutToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            globals.loadLayoutOnStartUP = false;
            Abstractions.SaveLayoutFile(null);//override previous save to isntead use default.
        }

        private void Ribbon_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
            // Double-clicking the ribbon always sets IsMinimized to false, so it expands the
            // ribbon and never collapses it.
            var ribbonInstance = sender as System.Windows.Controls.Ribbon.Ribbon;

            
            ribbonInstance.IsMinimized = false;
    
        }

        public void lightDarkMode_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecked means light mode. The handler builds its own list from the six globals
            // fields instead of using Window1.plotInstanceList, then applies the light scheme to
            // each plot.
            List < dynamic > plotInstanceList = new System.Collections.Generic.List<dynamic>() { globals.spot_plotInstance, globals.residual_plotInstance,
                globals.whole_domain_max_plotInstance, globals.whole_domain_min_plotInstance, globals.max_plot_plotInstance, globals.netSources_PlotInstance,
            };

            foreach (dynamic plotInstance in plotInstanceList)
            {
                Abstractions.setLightColorScheme(plotInstance);
            }

        }

        private void lightDarkMode_Checked(object sender, RoutedEventArgs e)
        {
            // Checked means dark mode, applied to the same six globals plots as the light handler.
            List<dynamic> plotInstanceList = new System.Collections.Generic.List<dynamic>() { globals.spot_plotInstance, globals.residual_plotInstance,
                globals.whole_domain_max_plotInstance, globals.whole_domain_min_plotInstance, globals.max_plot_plotInstance, globals.netSources_PlotInstance,
            };

            foreach (dynamic plotInstance in plotInstanceList)
            {
                Abstractions.setDarkColorScheme(plotInstance);
            }
        }
    }
}
