/*
 * Main-window code-behind that waits on background tasks for the shared globals data store, then
 * fills six docked content controls with line-chart views, enables the ribbon and may load a saved
 * layout. A second task mirrors solver progress on the Windows taskbar until globals.endReached()
 * reports the end. Static members set the window title and status-bar case name through the
 * dispatcher, so they work from any thread, and raise windowNameChange_event. Closing while the
 * progress bar is short of its maximum asks whether to terminate the solver and can cancel the
 * close.
 */
using System.Collections.Generic;
using System;
using System.Threading;
using System.Threading.Tasks;
using abstractionsNamespace;

using static abstractionsNamespace.Abstractions;

using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;


using System.IO;


namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : System.Windows.Window
    {

        #region "Link to plot instances - used in abstractions"
        /// <summary>
        /// Stays null until the plot views exist, then holds the six plot instances from globals in
        /// the order spot, residual, whole-domain max, whole-domain min, max and net sources.
        /// </summary>
        public static List<object> plotInstanceList;
        #endregion

        public Window1()
        {
            InitializeComponent();
            // Registered before any task starts, since the ribbon helpers and the window-name
            // setter reach this window through globals.Window1_instance.
            globals.SET_Window1_instance(this);
            Task.Run(() => {
                // Polls every 100 ms on a pool thread until the data store has sorted values, so
                // the charts are built only once there is data to show.
                do
                {
                    Thread.Sleep(100);
                } while (globals.dataStore.sortedValues == null);
                // Invoke blocks this task until the UI thread has created the views, so
                // plotInstanceList below is built after they exist.
                Dispatcher.Invoke(new Action(() =>
                {
                    var dockingManagerInst = globals.dockingManager_instance;

                    dockingManagerInst.spot_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.spot_plot();
                    dockingManagerInst.whole_domain_max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_max_plot();
                    dockingManagerInst.whole_domain_min_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_min_plot();
                    dockingManagerInst.residual_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.residual_plot();
                    dockingManagerInst.max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.max_plot();
                    dockingManagerInst.netSources_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.netSources_plot();

                    // Makes the spot plot the visible tab once all six views are in place.
                    dockingManagerInst.spot_plot_layout.IsSelected = true;
                    enableMainRibbon();

                }));

                plotInstanceList = new List<object>() { globals.spot_plotInstance, globals.residual_plotInstance, globals.whole_domain_max_plotInstance, globals.whole_domain_min_plotInstance, globals.max_plot_plotInstance, globals.netSources_PlotInstance };

                // Called from the pool thread; the method itself moves its work onto the UI
                // thread.
                HandleLayoutFileAtStartUp();

            });

            // Every 500 ms updates the taskbar progress: indeterminate while the data store's
            // sweep counter is below 1, a fraction afterwards, and full (1) once the end is
            // reached.
            Task.Run(() =>
            {
                do
                {
                    Thread.Sleep(500);
                    if(globals.dataStore.isweep < 1)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            taskBarProgress.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
                            taskBarProgress.ProgressValue = 0;
                        }));
                    } else
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {
                            taskBarProgress.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;


                            var sweep = globals.getCurrentSweep();
                            var totSweep = globals.getTotalSweeps();
                            // The casts to double make 3 of 12 sweeps give 0.25 rather than
                            // integer 0.
                            double ratio = (double)sweep / (double)totSweep;
                            taskBarProgress.ProgressValue = ratio;

                            // Assigned after the sweep ratio, so the taskbar ends up showing
                            // globals.progressBarRatio.
                            taskBarProgress.ProgressValue = globals.progressBarRatio;
                        }));
                    }

                } while (!globals.endReached());

                Dispatcher.Invoke(new Action(() =>
                {
                    taskBarProgress.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;
                    taskBarProgress.ProgressValue = 1;
                }));

            });


            // Lets XAML bindings without an explicit source resolve against this window.
            this.DataContext = this;

        }

        /// <summary>
        /// Being async void, the constructor's task neither waits for it nor sees its exceptions.
        /// The relative path resolves against the process working directory; with no Layout.xml
        /// nothing happens, otherwise the file is read on the UI thread and loaded only when its
        /// startup flag is set.
        /// </summary>
        public async void HandleLayoutFileAtStartUp()
        {
            // Check if the file exists.
            string filePath = "Layout.xml";

            if (File.Exists(filePath))
            {
                await Dispatcher.InvokeAsync(async () => {
                    var layout = new abstractionsNamespace.Abstractions.Layout();
                    // Launch the file loading if user has set the corresponding flag
                    if (await layout.Is_LoadLayoutOnStartUp_True(filePath))

                        await abstractionsNamespace.Abstractions.LoadLayoutFile(filePath);
                }); 
            }

        }

        public delegate void variableChange_del();
        /// <summary>
        /// Raised each time Windowname is set to a non-null value, after the title has been
        /// updated.
        /// </summary>
        public static event variableChange_del windowNameChange_event;

        private static string Casename_backingStore;

        private static string Windowname_backingStore;

        /// <summary>
        /// The case name is set first because the Windowname setter reads Casename.Length to build
        /// the title.
        /// </summary>
        public static void setWindowName(char[] windowNameInput, char[] caseNameInput)
        {
            Casename = new string(caseNameInput);
            Windowname = new string(windowNameInput);
        }

        private static string Casename
        {
            get
            {
                return Casename_backingStore;
            }

            set
            {
                if (value != null)
                {
                    // Needs at least 40 characters, or Substring throws; the first 40 are kept and
                    // trimmed, so a name space-padded to 40 becomes just the name.
                    value = value.Substring(0, 40);
                    value = value.Trim();
                    // Invoke runs the status-bar write on that control's UI thread and waits for
                    // it before the value is stored.
                    globals.statusBarInstance.Dispatcher.Invoke(new Action(() =>
                    {
                        globals.statusBarInstance.statusBar_title.Content = value;
                    }));
                    Casename_backingStore = value;

                }
            }
        }

        /// <summary>
        /// Puts the stored case name back into the status-bar title, for callers that have shown
        /// something else there.
        /// </summary>
        public static void ResetStatusBarTitle()
        {
            globals.statusBarInstance.Dispatcher.Invoke(new Action(() =>
            {
                globals.statusBarInstance.statusBar_title.Content = Casename_backingStore;
            }));
        }

        private static string Windowname
        {
            get
            {
                return Windowname_backingStore;
            }

            set
            {
                if (value != null)
                {
                    string fullName;
                    value = value.Trim();
                    // Window "Solver" with case "Run1" gives the title "Solver - Run1"; an empty
                    // case name leaves just "Solver".
                    if (Casename.Length > 0)
                    {
                        fullName = value + " - " + Casename;
                    }
                    else
                    {
                        fullName = value;
                    }
                    globals.Window1_instance.Dispatcher.Invoke(new Action(() =>
                    {
                        globals.Window1_instance.MainwindowFrame.Title = fullName;
                    }));
                    // Handlers run after the title changes but before the backing field holds the
                    // new name.
                    windowNameChange_event?.Invoke();

                    Windowname_backingStore = value;
                }
            }
        }

        /// <summary>
        /// Both ribbon helpers use Invoke, so they can be called from any thread and return only
        /// after the ribbon state has changed.
        /// </summary>
        public static void disableMainRibbon()
        {
            globals.Window1_instance.Dispatcher.Invoke(new Action(() =>
            {
                globals.Window1_instance.MainwindowFrame.mainRibbon.IsEnabled = false;
            }));
        }

        public static void enableMainRibbon()
        {
            globals.Window1_instance.Dispatcher.Invoke(new Action(() =>
            {
                globals.Window1_instance.MainwindowFrame.mainRibbon.IsEnabled = true;
            }));
        }

        private void MainwindowFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A bar below its maximum is treated as an unfinished run: Yes sends code 8 through
            // the wrapper and lets the window close, No cancels the close. A full bar sends code
            // 10 and the close proceeds.
            if (globals.progressBarInstance.progressBar1.Value != globals.progressBarInstance.progressBar1.Maximum)
            {
                DialogResult dialogResult = System.Windows.Forms.MessageBox.Show("Do you want terminate the solver process?", "Terminate process", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (dialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    cs_to_cpp_wrapper.callBackFunction(8);
                }
                else if (dialogResult == System.Windows.Forms.DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
            else
            {
                cs_to_cpp_wrapper.callBackFunction(10);
                e.Cancel = false;
            }
        }


    }
}
