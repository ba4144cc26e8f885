/*
 * Drives the main window's status bar, window title, ribbon state, taskbar progress and language
 * switching by polling shared state in globals from background tasks and sending each UI change
 * through a Dispatcher. statusBar starts loops that compute elapsed and remaining time into
 * captured strings and publish them once a second until globals.endReached() is true. Window1
 * waits for sorted data before creating the six plot controls, then mirrors progress on the
 * taskbar and asks for confirmation if closed mid-run. LanguageManager is the one source of
 * localized strings, and SetLanguage raises an indexer change so bound text and subscribed
 * handlers refresh.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using System.ComponentModel;

namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for statusbar.xaml
    /// </summary>
    public partial class statusBar : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Launches four background loops that are never awaited; each ends when
        /// globals.endReached() is true, and the working-directory loop also ends once it has shown
        /// the directory.
        /// </summary>
        public statusBar()
        {
            InitializeComponent();
            // Must come after InitializeComponent, because the Casename setter and
            // ResetStatusBarTitle write to statusBar_title through this registered instance.
            globals.SET_statusBarInstance(this);

            // Shown until the first estimates arrive; both strings are captured by the loops
            // below, written by the timing loops and read by the display loop.
            string timeElapsed_str = "NA";
            string timeRemaining_str = "NA";
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();
            // Progress ratio at the start of the current measuring interval; the remaining-time
            // loop moves it forward after each sweep change.
            double startProgressRatio = globals.progressBarRatio;
            // Chooses the clock format for both strings: it starts true and is recomputed from
            // elapsed plus remaining time, so a run projected at an hour or more switches to the
            // hours-and-minutes form.
            bool bUseSeconds = true;
            Task.Run(() => { // Time elapsed
                do
                {
                    // Elapsed time refreshes only every ten seconds, so the shown value can lag by
                    // up to that much; the do-while takes one sample even if the run has already
                    // ended.
                    System.Threading.Thread.Sleep(10000);  //blocks the current thread to receive or send a messages
                    TimeSpan ts = stopWatch.Elapsed;
                    if(bUseSeconds)
                    {
                        // Receives total seconds here but total minutes in the other branch,
                        // matching the units each formatter is given elsewhere in this file.
                        timeElapsed_str = globals.time_m_s(ts.TotalSeconds);
                    } else {
                        timeElapsed_str = globals.time_h_m(ts.TotalMinutes);
                    }
                } while (!globals.endReached());
            });
            Task.Run(() => { // Working directory
                while (!globals.endReached())
                {
                    System.Threading.Thread.Sleep(100);  //blocks the current thread to receive or send a messages
                    if (globals.dataStore.workingDir != null)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            // The handler added next is attached only once, because the loop
                            // breaks straight after; it re-reads workingDir on every language
                            // change, so a changed directory also appears after a language switch.
                            statusBar_workDir.Content = LanguageManager.Instance["Status_CurrentDirectory"] + globals.dataStore.workingDir + "  ";

                            // Subscribe to language changes
                            LanguageManager.Instance.PropertyChanged += delegate
                            {
                                // PropertyChanged can be raised off the UI thread when no main
                                // window exists yet, so the label update is marshalled again here.
                                this.Dispatcher.Invoke(() =>
                                {
                                    statusBar_workDir.Content = LanguageManager.Instance["Status_CurrentDirectory"] + globals.dataStore.workingDir + "  ";
                                });
                            };
                        });
                        break;
                    }
                }
            });
            // Samples every two seconds but re-estimates only when the sweep count has changed;
            // passes with no sweep change leave the shown estimate as it was.
            Task.Run(() => { // Time remaining
                // Last three raw estimates, newest at index 0; they start at zero, so early
                // averages are pulled down, e.g. a first estimate of 90 s is shown as (90+0+0)/3 =
                // 30 s.
                double[] historyValues = new double[3];
                DateTime t_old = DateTime.Now;
                int s_old = globals.getCurrentSweep();
                int istep_old = globals.dataStore.istep;
                do
                {
                    System.Threading.Thread.Sleep(2000);  //blocks the current thread to receive or send a messages
                    int s_new = globals.getCurrentSweep();
                    int istep_new = globals.dataStore.istep;
                    double newprogress = globals.progressBarRatio;
                    if (s_old != s_new)
                    {
                        DateTime t_new = DateTime.Now;
                        double ds = (t_new - t_old).TotalSeconds;
                        // Rates per minute over the interval: 10 sweeps in 5 s give 60*10/5 = 120
                        // sweeps per minute.
                        double f_sweep = 60 * (s_new - s_old) / ds;
                        double f_save = 60 * (istep_new - istep_old) / ds;
                        double av_progress = newprogress - startProgressRatio;
                        // Above 1200 sweeps or 45 saved steps per minute, fpsHolder is set to 4;
                        // nothing in this loop sets it back.
                        if (f_sweep > 20 * 60 | f_save > 45)
                        {
                            globals.fpsHolder = 4;
                        }
                        // Linear extrapolation from the last interval: with the ratio moving from
                        // 0.2 to 0.3 in 10 s, (1-0.3)/(0.3-0.2)*10 = 70 s. No progress in the
                        // interval gives a zero denominator and an infinite result.
                        double t_remaining1 = (1 - globals.progressBarRatio) / (globals.progressBarRatio - startProgressRatio) * ds;
                        // Because the start ratio is moved forward after each interval, this
                        // zeroing applies to the first interval of a run that began at zero
                        // progress.
                        if (startProgressRatio == 0)
                        {
                            t_remaining1 = 0;
                        }
                        // Keep the last three estimates
                        historyValues[2] = historyValues[1];
                        historyValues[1] = historyValues[0];
                        // An infinite estimate is not stored, so index 0 keeps the value just
                        // copied to index 1 and the previous estimate counts twice in the average.
                        if (!double.IsInfinity(t_remaining1))
                            historyValues[0] = t_remaining1;
                        // Clamp Up and Down
                        double clampRatio = 2;
                        // When the previous estimate is more than twice the new one, or the ratio
                        // is below -2, the new one becomes half the previous: 100 then 40 gives
                        // 2.5, so 40 becomes 50. A new estimate of 0 after a nonzero one gives an
                        // infinite ratio and is clamped too.
                        if (historyValues[1] / historyValues[0] > clampRatio | historyValues[1] / historyValues[0] < -clampRatio)
                        {
                            if (historyValues[1] != 0)
                                historyValues[0] = historyValues[1] * 0.5;
                        }
                        // The published value is the mean of the three held estimates, which
                        // smooths jumps between sweeps.
                        t_remaining1 = (historyValues[0] + historyValues[1] + historyValues[2]) / 3;
                        if (bUseSeconds)
                        {
                            timeRemaining_str = globals.time_m_s(t_remaining1);
                        } else {
                            // time_h_m is given minutes, hence the division; time_m_s is given
                            // seconds.
                            timeRemaining_str = globals.time_h_m(t_remaining1 / 60);
                        }
                        // Re-reads the counters instead of reusing s_new and istep_new, so
                        // anything counted since this pass sampled them becomes part of the new
                        // baseline.
                        s_old = globals.getCurrentSweep();
                        istep_old = globals.dataStore.istep;
                        startProgressRatio = globals.progressBarRatio;
                        t_old = DateTime.Now;
                        // Switches format from the projected total: 3000 s elapsed plus 700 s
                        // remaining is 3700 s, not under 3600, so both strings move to the
                        // hours-and-minutes form.
                        bUseSeconds = stopWatch.Elapsed.TotalSeconds + t_remaining1 < 3600;
                    }
                } while (!globals.endReached());
            });
            // Redraws the combined label every second from the strings the timing loops last
            // wrote, and reads the localized format on each pass, so a language change shows
            // within a second.
            Task.Run(() => {
                do
                {
                    System.Threading.Thread.Sleep(1000);  //blocks the current thread to receive or send a messages
                    this.Dispatcher.Invoke(() =>
                    {
                        // The localized format receives elapsed time as argument 0 and remaining
                        // time as argument 1.
                        statusBar_time.Content = string.Format(LanguageManager.Instance["Status_TimeElapsed"], timeElapsed_str, timeRemaining_str);
                    });
                } while (!globals.endReached());
            });
        }

    }

    /// <summary>
    /// Interaction logic for window1.xaml
    /// </summary>
    public partial class Window1 : System.Windows.Window
    {
        /// <summary>
        /// Holds the six plot instances read from globals once the plot controls exist, and is null
        /// until then; being dynamic, its members are resolved at run time.
        /// </summary>
        public static List<dynamic> plotInstanceList;

        #region Windows Title Text Manager

        /// <summary>
        /// _Casename is also the text that ResetStatusBarTitle puts back into the status bar.
        /// </summary>
        private static string _Casename;
        private static string _Windowname;

        private static string Casename
        {
            get
            {
                return _Casename;
            }
            set
            {
                // A null value is ignored, leaving the previous title in place.
                if (value != null)
                {
                    // Cut to 40 characters before trimming, so a 45-character name becomes its
                    // first 40 characters without edge spaces, and the stored name may end up
                    // shorter than 40.
                    value = value.Substring(0, Math.Min(40, value.Length));
                    value = value.Trim();
                    // Invoke blocks until the UI thread has applied the text, so this setter can
                    // be called from any thread.
                    globals.statusBarInstance.Dispatcher.Invoke(() =>
                    {
                        globals.statusBarInstance.statusBar_title.Content = value;
                    });
                    _Casename = value;
                }
            }
        }

        /// <summary>
        /// Restores the case name after other code has put different text into the title label.
        /// </summary>
        public static void ResetStatusBarTitle()
        {
            globals.statusBarInstance.Dispatcher.Invoke(() =>
            {
                globals.statusBarInstance.statusBar_title.Content = _Casename;
            });
        }

        private static string Windowname
        {
            get
            {
                return _Windowname;
            }
            set
            {
                if (value != null)
                {
                    string fullName;
                    value = value.Trim();
                    // Reads Casename, which is why setWindowName assigns it first; the title
                    // becomes, for example, "Solver - Case A", or only the window name when the
                    // case name is empty.
                    if (Casename.Length > 0)
                    {
                        fullName = value + " - " + Casename;
                    } else
                    {
                        fullName = value;
                    }
                    globals.Window1_instance.Dispatcher.Invoke(() =>
                    {
                        globals.Window1_instance.MainwindowFrame.Title = fullName;
                    });
                    // Raised after the title is applied but before _Windowname is stored.
                    windowNameChange_event?.Invoke();
                    _Windowname = value;
                }
            }
        }

      public  delegate void variableChange_del();
      public static event variableChange_del windowNameChange_event;

      /// <summary>
      /// Converts both character arrays to strings; the case name must be set first because the
      /// window title combines both parts.
      /// </summary>
      public static void setWindowName(char[] windowNameInput, char[] caseNameInput)
        {
            Casename = new string(caseNameInput);
            Windowname = new string(windowNameInput);
        }

        #endregion

        #region Main Ribbon Control

        /// <summary>
        /// Both ribbon helpers marshal to the UI thread and block until done, so background threads
        /// can call them; the constructor enables the ribbon again once the plots are built.
        /// </summary>
        public static void disableMainRibbon()
        {
            globals.Window1_instance.Dispatcher.Invoke(() =>
            {
                globals.Window1_instance.MainwindowFrame.mainRibbon.IsEnabled = false;
            });
        }

        public static void enableMainRibbon()
        {
            globals.Window1_instance.Dispatcher.Invoke(() =>
            {
                globals.Window1_instance.MainwindowFrame.mainRibbon.IsEnabled = true;
            });
        }

        #endregion

        public Window1()
        {
            InitializeComponent();
            globals.SET_Window1_instance(this);

            // Polls every 100 ms; the plot controls are created only after sortedValues is
            // non-null.
            Task.Run(() =>
            {
                do
                {
                    System.Threading.Thread.Sleep(100);  //blocks the current thread to receive or send a messages
                } while (globals.dataStore.sortedValues == null);
                this.Dispatcher.Invoke(() =>
                {
                    dockingManager d_manager = globals.dockingManager_instance;
                    // Each content control receives a new plot control; selecting the spot plot
                    // layout and enabling the ribbon follow in the same UI pass.
                    d_manager.spot_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.spot_plot();
                    d_manager.whole_domain_max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_max_plot();
                    d_manager.whole_domain_min_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.whole_domain_min_plot();
                    d_manager.residual_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.residual_plot();
                    d_manager.max_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.max_plot();
                    d_manager.netSources_plot_ContentCtrl.Content = new Wpf.CartesianChart.BasicLine.netSources_plot();
                    d_manager.spot_plot_layout.IsSelected = true;
                    enableMainRibbon();
                });

                // Built after Invoke returns, that is after all six plot controls were constructed
                // on the UI thread, from the instance references held in globals.
                plotInstanceList = new List<dynamic>
                {
                    globals.spot_plotInstance,
                    globals.residual_plotInstance,
                    globals.whole_domain_max_plotInstance,
                    globals.whole_domain_min_plotInstance,
                    globals.max_plot_plotInstance,
                    globals.netSources_PlotInstance
                };

                // Called from this background task: the file check runs here and the layout load
                // is dispatched to the UI thread.
                HandleLayoutFileAtStartUp();
            });

            // Mirrors run progress on the taskbar button every 500 ms.
            Task.Run(() =>
            {
                // Taskbar Progress Bar
                do
                {
                    System.Threading.Thread.Sleep(500);  //blocks the current thread to receive or send a messages
                    // Before the first sweep the bar is indeterminate; afterwards it shows
                    // progressBarRatio, which taskbar progress reads as a fraction from 0 to 1.
                    if (globals.dataStore.isweep < 1)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            taskBarProgress.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Indeterminate;
                            taskBarProgress.ProgressValue = 0;
                        });
                    }
                    else
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            taskBarProgress.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;
                            taskBarProgress.ProgressValue = globals.progressBarRatio;
                        });
                    }
                } while (!globals.endReached());
                // Once the run ends the bar is set to full, whatever ratio was last read.
                this.Dispatcher.Invoke(() =>
                {
                    taskBarProgress.ProgressState = System.Windows.Shell.TaskbarItemProgressState.Normal;
                    taskBarProgress.ProgressValue = 1;
                });
            });

            // DataContext is main reference for data binding
            this.DataContext = this;
        }

        /// <summary>
        /// Being async void, it returns at its first await and gives the caller no task to wait on.
        /// </summary>
        public async void HandleLayoutFileAtStartUp()
        {
            // A relative path, resolved against the process's current directory.
            string filePath = "Layout.xml";
            if (System.IO.File.Exists(filePath))
            {
                // Dispatch this part to UI thread
                await this.Dispatcher.InvokeAsync(async () =>
                {
                    abstractionsNamespace.Abstractions.Layout res = new abstractionsNamespace.Abstractions.Layout();
                    // The layout is loaded only when the file itself asks to be loaded at startup.
                    if (await res.Is_LoadLayoutOnStartUp_True(filePath))
                    {
                        await abstractionsNamespace.Abstractions.LoadLayoutFile(filePath);
                    }
                });
            }
        }

        /// <summary>
        /// Closing while the progress bar is below its maximum needs confirmation: Yes sends
        /// callback 8 and lets the window close, and No cancels the close. A finished run sends
        /// callback 10 and closes without asking.
        /// </summary>
        private void MainwindowFrame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (globals.progressBarInstance.progressBar1.Value != globals.progressBarInstance.progressBar1.Maximum)
            {
                System.Windows.Forms.DialogResult checkClose = System.Windows.Forms.MessageBox.Show(LanguageManager.Instance["Msg_TerminateProcess"],
                      LanguageManager.Instance["Msg_TerminateTitle"], System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Warning);
                if (checkClose == System.Windows.Forms.DialogResult.Yes)
                {
                    cs_to_cpp_wrapper.callBackFunction(8);
                }
                if (checkClose == System.Windows.Forms.DialogResult.No)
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

    /// <summary>
    /// Singleton class that provides the same API as ResourceManager (but without "text", "name" and "format" arguments).
    /// Purpose: this class allows any other objects throughout the app to just hook to "PropertyChanged" event in order to know when language changes to update values binded to this Instance
    /// Instance allows all other objects to get localized string by simple requesting for variable by name (e.g., LanguageManager.Instance["OK"]) - that's enough for subscribing XAML elements that are using binding syntax to this variable
    /// Instance also stays same object all whole application, having events still actual all the time
    /// </summary>

    public class LanguageManager : System.ComponentModel.INotifyPropertyChanged
    {
        #region [ Singleton pattern: ]
        /// <summary>
        /// Created once when the type initializes; every caller and binding shares this instance
        /// and its PropertyChanged subscribers.
        /// </summary>
        public static readonly LanguageManager Instance = new LanguageManager();
        private readonly System.Resources.ResourceManager _rm;
        private System.Globalization.CultureInfo _culture;

        /// <summary>
        /// Native entry point; CharSet.Unicode marshals lang as a UTF-16 string.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("fortran_to_cs_pipeline.dll", EntryPoint = "cppSetWin32Language", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern void cppSetWin32Language(string lang);

        private LanguageManager()
        {
            // Uses the same resource base name as Properties.Resources, but lookups pass _culture
            // explicitly, so Resources.Culture has no effect on them.
            this._rm = new System.Resources.ResourceManager("LiveChartsProject.Properties.Resources", typeof(LanguageManager).Assembly);
            // Starts with the invariant culture, meaning the neutral resources, until SetLanguage
            // is called.
            this._culture = System.Globalization.CultureInfo.InvariantCulture;
        }
        #endregion

        #region [ INotifyPropertyChanged implementation: ]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region [ Localization methods: ]
        public string this[string key]
        {
            get
            {
                // Missing keys come back in brackets, e.g. "OK" with no entry shows as "[OK]", so
                // gaps are visible in the UI instead of blank.
                return this._rm.GetString(key, this._culture) ?? "[" + key + "]";
            }
        }

        public System.Globalization.CultureInfo CurrentCulture
        {
            get
            {
                return this._culture;
            }
        }

        public void SetLanguage(string cultureCode)
        {
            // Null or empty selects the invariant culture; an unknown culture name makes the
            // CultureInfo constructor throw before any event is raised.
            this._culture = string.IsNullOrEmpty(cultureCode) ? System.Globalization.CultureInfo.InvariantCulture : new System.Globalization.CultureInfo(cultureCode);
            // Therefore, INotifyPropertyChanged needs to be sent from the main UI thread otherwise
            // update won't be triggered and User Interface stays blank
            if (globals.Window1_instance != null)
            {
                // "Item[]" names the indexer, so every binding to Instance[key] re-reads its
                // value; Invoke blocks until the subscribers on the UI thread have run.
                globals.Window1_instance.Dispatcher.Invoke(() =>
                {
                    // Invoke the event on the UI thread
                    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
                });
            } else
            {
                // Before the main window exists, raise the event directly
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs("Item[]"));
            }
        }
        #endregion

        #region [ Extensions for localization: ]
        /// <summary>
        /// Converts internal variable names (C#/Fortran) to localized display names.
        /// Any names not found are returned unchanged.
        /// </summary>
        public string TranslateVariable(string varName)
        {
            if (string.IsNullOrEmpty(varName))
                return varName;

            // For example, varName "U1" is looked up as "Var_U1" in the current culture.
            string key = "Var_" + varName;
            var translated = this._rm.GetString(key, this._culture);
            return translated ?? varName;
        }

        /// <summary>
        /// DataGrid column header map: internal name -> resource key
        /// </summary>
        private static readonly Dictionary<string, string> _dataGridColumnMap = new Dictionary<string, string>
        {
            { "Variable",      "DataGrid_Variable" },
            { "Value",         "DataGrid_CurrentValue" },
            { "Low",           "DataGrid_LowestValue" },
            { "High",          "DataGrid_HighestValue" },
            { "ValueChange",   "DataGrid_ChangeInValue" }
        };

        /// <summary>
        /// Fixed column order used in the implicit DataGrid.
        /// </summary>
        private static readonly string[] _dataGridColumnOrder = { "Variable", "Value", "Low", "High", "ValueChange" };

        /// <summary>
        /// Handler for AutoGeneratingColumn event.
        /// Translates the column header BEFORE the grid materializes it,
        /// guaranteeing correct values from the first render.
        /// </summary>
        public static void DataGridAutoGeneratingColumn(object sender, System.Windows.Controls.DataGridAutoGeneratingColumnEventArgs e)
        {
            // A column whose property has no entry in the map keeps its generated header.
            if (_dataGridColumnMap.TryGetValue(e.PropertyName, out var resourceKey))
            {
                e.Column.Header = Instance[resourceKey];
            }

            // Every column, mapped or not, gets a fixed width of 80.
            e.Column.Width = new System.Windows.Controls.DataGridLength(80);
        }

        /// <summary>
        /// Updates all DataGrid column headers by their internal order.
        /// Called from PropertyChanged handlers where binding is not automatic.
        /// </summary>
        public static void RefreshDataGridHeaders(System.Windows.Controls.DataGrid dg)
        {
            if (dg == null || dg.Columns.Count == 0)
                return;

            // Matches headers purely by position, so the grid's columns must be in
            // _dataGridColumnOrder order; columns after the fifth are left unchanged.
            for (int i = 0; i < dg.Columns.Count && i < _dataGridColumnOrder.Length; i++)
            {
                string internalName = _dataGridColumnOrder[i];
                if (_dataGridColumnMap.TryGetValue(internalName, out var resourceKey))
                {
                    dg.Columns[i].Header = Instance[resourceKey];
                }
            }
        }
        #endregion
    }
}
