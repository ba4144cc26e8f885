/*
 * Code-behind for a WPF ribbon control that turns button and toggle events into calls on
 * cs_to_cpp_wrapper, the Abstractions helper and six chart instances held in globals. Most chart
 * handlers change each chart's cartesian_chart_lvc settings (zoom, data tooltip or colour scheme)
 * and then ask Abstractions to recompute the X axis of each plot and all Y axes. The control keeps
 * some state of its own: a saved fpsHolder value for the data-tooltip toggle, the last accepted
 * sliding-window size, and a static debug flag. Saving or loading a layout pauses the run while
 * the file dialog is open.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using Microsoft.Win32;
using abstractionsNamespace;

namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for ribbon.xaml
    /// </summary>
    public partial class ribbon : UserControl
    {

        /// <summary>
        /// Holds globals.fpsHolder from when the data tooltip was switched on, so
        /// dataTooltipToggle_Unchecked can put it back.
        /// </summary>
        private int fpsHolderLocal;
        /// <summary>
        /// Last sliding-window size the text box accepted. Invalid input is reset to this value. It
        /// is static, so every ribbon instance shares it.
        /// </summary>
        private static int slidingWindowTextBox_store;

        public ribbon()
        {
            // InitializeComponent must run first so that the named buttons exist before
            // RefreshTooltips assigns their tooltips.
            this.InitializeComponent();
            LiveChartsProject.globals.SET_ribbon_instance(this);
            this.RefreshTooltips();
            // A change to "Item[]" on LanguageManager means its indexed strings changed, so every
            // tooltip is read again. Dispatcher.Invoke runs the refresh on this control's UI
            // thread, whichever thread raised the event.
            LanguageManager.Instance.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "Item[]")
                    this.Dispatcher.Invoke(() => this.RefreshTooltips());
            };
        }

        // Re-bind all tooltips
        private void RefreshTooltips()
        {
            Save_Results.ToolTip       = LanguageManager.Instance["Ribbon_Tip_SaveResults"];
            End_Job.ToolTip            = LanguageManager.Instance["Ribbon_Tip_StopRun"];
            Abort.ToolTip              = LanguageManager.Instance["Ribbon_Tip_Abort"];
            Reset_Relaxation.ToolTip   = LanguageManager.Instance["Ribbon_Tip_ResetSolutionControls"];
            Monitor_probe_location.ToolTip = LanguageManager.Instance["Ribbon_Tip_MonitorProbeLocation"];
            screenShotButton.ToolTip   = "";   // dynamic, updated on ToolTipOpening
            dockWindows.ToolTip        = LanguageManager.Instance["Ribbon_Tip_DockAllPlots"];
            pauseEarth.ToolTip         = LanguageManager.Instance["Ribbon_Tip_PauseRun"];
            dataTooltipToggle.ToolTip  = LanguageManager.Instance["Ribbon_Tip_DataTooltip"];
        }

        /// <summary>
        /// Each language handler sets the language through cppSetWin32Language and then through the
        /// LanguageManager instance. Any "Item[]" notification that follows is handled by the
        /// constructor's subscription, which rebuilds the tooltips.
        /// </summary>
        private void langEnglish_Click(object sender, RoutedEventArgs e)
        {
            LanguageManager.cppSetWin32Language("en-US");
            LanguageManager.Instance.SetLanguage("en-US");
        }
        private void langChinese_Click(object sender, RoutedEventArgs e)
        {
            LanguageManager.cppSetWin32Language("zh-CN");
            LanguageManager.Instance.SetLanguage("zh-CN");
        }
        private void langJapanese_Click(object sender, RoutedEventArgs e)
        {
            LanguageManager.cppSetWin32Language("ja-JP");
            LanguageManager.Instance.SetLanguage("ja-JP");
        }

        /// <summary>
        /// The run-control buttons only pass a fixed integer code to
        /// cs_to_cpp_wrapper.callBackFunction. The codes 1 to 7 are distinct per button. Changing
        /// one changes which action the receiver performs.
        /// </summary>
        private void End_Job_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(2);
        }

        private void Save_Results_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(1);
        }

        private void Abort_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(3);
        }

        private void Stop_MultiRun_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(4);
        }
        private void Reset_Relaxation_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(5);
        }

        private void Monitor_probe_location_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(6);
        }

        private void Special_output_Click(object sender, RoutedEventArgs e)
        {
            cs_to_cpp_wrapper.callBackFunction(7);
        }

        private void screenShotButton_Click(object sender, RoutedEventArgs e)
        {
            Abstractions.screenShotAll(0);
        }

        /// <summary>
        /// The text is built only when the tooltip is about to show, so it includes the working
        /// directory as it is at that moment.
        /// </summary>
        private void screenShotButton_ToolTipOpening(object sender, ToolTipEventArgs e)
        {
            screenShotButton.ToolTip = string.Format(LanguageManager.Instance["Ribbon_Tip_Screenshot"], LiveChartsProject.globals.dataStore.workingDir);
        }

        private void dockWindows_Click(object sender, RoutedEventArgs e)
        {
            Abstractions.dockAllPlots();
        }

        /// <summary>
        /// Resumes when Abstractions reports a paused state and pauses otherwise. The button
        /// therefore acts as one toggle.
        /// </summary>
        private void pauseEarth_Click(object sender, RoutedEventArgs e)
        {
            if(Abstractions.earthIsPaused == true)
            {
                Abstractions.csToggleResume();
            }else if (Abstractions.earthIsPaused == false)
            {
                Abstractions.csTogglePause();
            }
        }

        /// <summary>
        /// Gives each of the six charts a new DefaultTooltip and saves the current fpsHolder before
        /// forcing it to 4. For example, fpsHolder 30 is saved, runs at 4 while checked, and goes
        /// back to 30 on uncheck. Checking twice without unchecking would save 4 over the earlier
        /// value.
        /// </summary>
        public void dataTooltipToggle_Checked(object sender, RoutedEventArgs e)
        {
            LiveChartsProject.globals.spot_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            LiveChartsProject.globals.residual_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            LiveChartsProject.globals.whole_domain_max_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            LiveChartsProject.globals.whole_domain_min_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            LiveChartsProject.globals.max_plot_plotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();
            LiveChartsProject.globals.netSources_PlotInstance.cartesian_chart_lvc.DataTooltip = new LiveCharts.Wpf.DefaultTooltip();

            fpsHolderLocal = LiveChartsProject.globals.fpsHolder;
            LiveChartsProject.globals.fpsHolder = 4;
        }
        /// <summary>
        /// Removes the data tooltip from all six charts and restores the fpsHolder value saved by
        /// the Checked handler. If Checked has not run, the restored value is the field's default
        /// of 0.
        /// </summary>
        private void dataTooltipToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            LiveChartsProject.globals.spot_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            LiveChartsProject.globals.residual_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            LiveChartsProject.globals.whole_domain_max_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            LiveChartsProject.globals.whole_domain_min_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            LiveChartsProject.globals.max_plot_plotInstance.cartesian_chart_lvc.DataTooltip = null;
            LiveChartsProject.globals.netSources_PlotInstance.cartesian_chart_lvc.DataTooltip = null;

            LiveChartsProject.globals.fpsHolder = fpsHolderLocal;
        }

        /// <summary>
        /// The sliding-window box is disabled while free XY zoom is on, so the two ways of choosing
        /// the X range are never active together.
        /// </summary>
        private void zoomToggle_Checked(object sender, RoutedEventArgs e)
        {
            this.slidingWindowTextBox.IsEnabled = false;
            foreach (dynamic plotInstance in Window1.plotInstanceList)
            {
                plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.Xy;
            
            }
        }

        /// <summary>
        /// Turns zoom off, re-enables the sliding-window box and recomputes each plot's X axis. All
        /// Y axes are updated once, after the loop.
        /// </summary>
        private void zoomToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            this.slidingWindowTextBox.IsEnabled = true;
            foreach (dynamic plotInstance in Window1.plotInstanceList)
            {
                plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                abstractionsNamespace.Abstractions.updateXAxis(plotInstance);
            }
            abstractionsNamespace.Abstractions.updateAllYAxis();
        }

        

        

        private void slidingWindowTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing is applied while the current sweep is 0.
            if (LiveChartsProject.globals.getCurrentSweep() == 0) return;

            // An exact "0" is accepted and stored. The axes are only recomputed once more than one
            // sweep exists. Input such as "00" parses to 0 but is not this string, so it is
            // handled by the reset branch below.
            if (this.slidingWindowTextBox.Text == "0")
            {
                slidingWindowTextBox_store = 0;
                this.slidingWindowTextBox.Text = slidingWindowTextBox_store.ToString();

                if (LiveChartsProject.globals.getCurrentSweep() > 1)
                {
                    foreach (dynamic plotInstance in Window1.plotInstanceList)
                    {
                        plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                        abstractionsNamespace.Abstractions.updateXAxis(plotInstance);
                    }
                    abstractionsNamespace.Abstractions.updateAllYAxis();
                }

                return;
            }

            int slidingWindow;
            // If parsing fails, slidingWindow is 0. Empty or non-numeric text therefore takes the
            // reset branch, just like negative numbers.
            int.TryParse(this.slidingWindowTextBox.Text, out slidingWindow);

           
            // Rejected input is replaced with the stored size. For example, with 50 stored, typing
            // "abc" or "-5" sets the text back to "50". That change raises TextChanged again,
            // which parses 50 and reapplies it.
            if (slidingWindow <= 0)
            {
                this.slidingWindowTextBox.Text = slidingWindowTextBox_store.ToString();
                return;
            }


            foreach (dynamic plotInstance in Window1.plotInstanceList)
            {
                plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                abstractionsNamespace.Abstractions.updateXAxis(plotInstance);
            }
            abstractionsNamespace.Abstractions.updateAllYAxis();

            // The new size is stored only after the axes have been recomputed.
            slidingWindowTextBox_store = slidingWindow;
        }


        /// <summary>
        /// Creates new plot controls in the six docking content slots. It then rebuilds
        /// Window1.plotInstanceList from the instance fields in globals, reading them after the new
        /// controls are created.
        /// </summary>
        public void Reset_GUI_Click(object sender, RoutedEventArgs e)
        {
            dockingManager thisInst = LiveChartsProject.globals.dockingManager_instance;

            thisInst.spot_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.spot_plot();
            thisInst.whole_domain_max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_max_plot();
            thisInst.whole_domain_min_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_min_plot();
            thisInst.residual_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.residual_plot();
            thisInst.max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.max_plot();
            thisInst.netSources_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.netSources_plot();

            LiveChartsProject.Window1.plotInstanceList = new List<dynamic> { LiveChartsProject.globals.spot_plotInstance,
                                                           LiveChartsProject.globals.residual_plotInstance,
                                                           LiveChartsProject.globals.whole_domain_max_plotInstance,
                                                           LiveChartsProject.globals.whole_domain_min_plotInstance,
                                                           LiveChartsProject.globals.max_plot_plotInstance,
                                                           LiveChartsProject.globals.netSources_PlotInstance};

            // The button stays disabled for about six seconds: one second before the axis reset
            // and five seconds after it. A second click cannot start an overlapping reset. The
            // sleeps run on a thread-pool task, and each UI change goes through Dispatcher.Invoke.
            Reset_GUI.IsEnabled = false;
            Task.Run(() =>
            {
                System.Threading.Thread.Sleep(1000);
                LiveChartsProject.globals.dockingManager_instance.Dispatcher.Invoke(() =>
                {
                    foreach (dynamic plotInstance in Window1.plotInstanceList)
                    {
                        plotInstance.cartesian_chart_lvc.Zoom = LiveCharts.ZoomingOptions.None;
                        abstractionsNamespace.Abstractions.updateXAxis(plotInstance);
                    }
                    abstractionsNamespace.Abstractions.updateAllYAxis();
                });
                System.Threading.Thread.Sleep(5000);
                this.Dispatcher.Invoke(() =>
                {
                    Reset_GUI.IsEnabled = true;
                });
            });


        }

        /// <summary>
        /// A static flag set only by the DEBUG_ON_OFF toggle. It is shared by all instances.
        /// </summary>
        public static bool DebugOnOff { get; set; }

        private void DEBUG_ON_OFF_Checked(object sender, RoutedEventArgs e)
        {
            DebugOnOff = true;
        }

        private void DEBUG_ON_OFF_Unchecked(object sender, RoutedEventArgs e)
        {
            DebugOnOff = false;
        }

        /// <summary>
        /// The run is paused before the dialog opens. It is resumed whether the dialog is accepted
        /// or cancelled. The file is saved only on acceptance.
        /// </summary>
        private void SaveLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            abstractionsNamespace.Abstractions.csTogglePause();

            Microsoft.Win32.SaveFileDialog saveLayoutDialog = new Microsoft.Win32.SaveFileDialog();
            saveLayoutDialog.Filter = LanguageManager.Instance["Dialog_XmlFilter"];

            if (saveLayoutDialog.ShowDialog() == true)
            {
                abstractionsNamespace.Abstractions.SaveLayoutFile(saveLayoutDialog);
                abstractionsNamespace.Abstractions.csToggleResume();
            }
            else
                abstractionsNamespace.Abstractions.csToggleResume();
        }

        /// <summary>
        /// Pauses the run, loads the file chosen in the dialog if one is accepted, and resumes in
        /// both cases.
        /// </summary>
        private void LoadLayoutButton_Click(object sender, RoutedEventArgs e)
        {
            abstractionsNamespace.Abstractions.csTogglePause();

            string pathToLayout = "Layout.xml";

            Microsoft.Win32.OpenFileDialog openLayoutDialog = new Microsoft.Win32.OpenFileDialog();
            openLayoutDialog.Filter = LanguageManager.Instance["Dialog_XmlFilter"];

            if (openLayoutDialog.ShowDialog() == true)
            {
                pathToLayout = openLayoutDialog.FileName;
                abstractionsNamespace.Abstractions.LoadLayoutFile(pathToLayout);
                abstractionsNamespace.Abstractions.csToggleResume();
            }
            else
                abstractionsNamespace.Abstractions.csToggleResume();
        }

        private void autoLoadLayoutToggle_Checked(object sender, RoutedEventArgs e)
        {
            LiveChartsProject.globals.loadLayoutOnStartUP = true;
        }

        /// <summary>
        /// The startup flag is cleared before SaveLayoutFile is called with null in place of a
        /// dialog. The Checked handler only sets the flag and saves nothing.
        /// </summary>
        private void autoLoadLayoutToggle_Unchecked(object sender, RoutedEventArgs e)
        {
            LiveChartsProject.globals.loadLayoutOnStartUP = false;
            abstractionsNamespace.Abstractions.SaveLayoutFile(null);
        }

        /// <summary>
        /// A double-click only expands the ribbon. It never minimizes it.
        /// </summary>
        private void Ribbon_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var ribbon = sender as Ribbon;
            ribbon.IsMinimized = false;
        }

        /// <summary>
        /// Applies the light colour scheme to the six chart instances read from globals at call
        /// time. It uses those fields, not Window1.plotInstanceList.
        /// </summary>
        public void lightDarkMode_Unchecked(object sender, RoutedEventArgs e)
        {
            List<dynamic> plotIns = new List<dynamic> {LiveChartsProject.globals.spot_plotInstance,
                                                       LiveChartsProject.globals.residual_plotInstance,
                                                       LiveChartsProject.globals.whole_domain_max_plotInstance,
                                                       LiveChartsProject.globals.whole_domain_min_plotInstance,
                                                       LiveChartsProject.globals.max_plot_plotInstance,
                                                       LiveChartsProject.globals.netSources_PlotInstance };

            foreach (dynamic ins in plotIns)
            {
                abstractionsNamespace.Abstractions.setLightColorScheme(ins);
            }
        }

        /// <summary>
        /// The checked state means dark. The same six chart instances from globals each receive the
        /// dark scheme.
        /// </summary>
        private void lightDarkMode_Checked(object sender, RoutedEventArgs e)
        {
            List<dynamic> plotIns = new List<dynamic> {LiveChartsProject.globals.spot_plotInstance,
                                                       LiveChartsProject.globals.residual_plotInstance,
                                                       LiveChartsProject.globals.whole_domain_max_plotInstance,
                                                       LiveChartsProject.globals.whole_domain_min_plotInstance,
                                                       LiveChartsProject.globals.max_plot_plotInstance,
                                                       LiveChartsProject.globals.netSources_PlotInstance };

            foreach (dynamic ins in plotIns)
            {
                abstractionsNamespace.Abstractions.setDarkColorScheme(ins);
            }
        }
    }
}
