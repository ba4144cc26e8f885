/*
 * Holds the state shared by the native solver and the WPF charts: static references to each
 * registered control, a dataStore struct of run counters and per-variable series, and helpers that
 * format times and test for the run's end. dataStoreConstructor must run first; it parses the
 * variable names and builds empty lists. Each setFortranData call then queues one sweep's eight
 * arrays to be clamped and appended on a pool thread, chained after the previous sweep. The
 * isweep, istep and resfac properties keep their values in static fields and raise change events.
 * Readers such as the progress bar poll getCurrentSweep, getTotalSweeps and endReached to follow
 * the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;

using abstractionsNamespace;

using Wpf.CartesianChart.BasicLine;

namespace LiveChartsProject
{
    /// <summary>
    /// All members are static, so every caller in the process reads and writes the same state, from
    /// the UI thread and from pool threads alike.
    /// </summary>
    public static class globals
    {
        /// <summary>
        /// Parameterless handler signature for the three change events, so handlers are not given
        /// the new value.
        /// </summary>
        public delegate void varChange();
        /// <summary>
        /// Raised by the istep setter before the new value is stored, so a handler that reads
        /// dataStore.istep still sees the old step.
        /// </summary>
        public static event varChange istepChange_event        ;
        /// <summary>
        /// Raised by the isweep setter before the new value is stored, so handlers still read the
        /// old sweep number.
        /// </summary>
        public static event varChange isweepChange_event        ;
        /// <summary>
        /// Raised by the resfac setter before the new value is stored, so handlers still read the
        /// old factor.
        /// </summary>
        public static event varChange resfacChange_event        ;
               /// <summary>
               /// These backing fields live outside the struct, so every copy of dataStruct reads
               /// and writes the same isweep, istep and resfac.
               /// </summary>
               static int         istep_backingStore= 0;
        static int                isweep_backingStore=0;
        static float              resfac_backingStore=0;
        /// <summary>
        /// Names of the eight series; dataStoreConstructor builds one inner dictionary per name,
        /// and setFortranData's keys must match them exactly.
        /// </summary>
        static List<string> inputs = new List<string>() { "Value", "ValueChange", "Low", "High", "Max", "Error", "ErrorChange", "NetSource" };
        // The recording of the last sweep sent; each new one runs after it, so sweeps are appended
        // one at a time and in the order they were sent.
        static Task recordingTask = Task.CompletedTask;

        public static int fpsHolder =  15;                  // initialize, hard value
        /// <summary>
        /// Written by the progress bar's polling loop as the fraction of total sweeps done.
        /// </summary>
        public static double progressBarRatio = 0;          // initialize, hard value
        public static bool loadLayoutOnStartUP = false;     // initialize, hard value
        public static bool layoutLoaded = false;     // initialize, hard value




        /// <summary>
        /// A value type, but the code goes through the static dataStore field, so the setters
        /// change that field in place rather than a copy.
        /// </summary>
        public struct dataStruct
        {
            public List<string> Variable;
            public int NumberOfVariables;
            public List<float> NetSource;
            /// <summary>
            /// Set by the istep setter to the number of sweeps recorded when the step last changed.
            /// </summary>
            public int sweepAtLastistepChange;
            /// <summary>
            /// Sweeps per step and number of steps; their product is the run's total sweep count.
            /// </summary>
            public int lsweep, lstep;
            /// <summary>
            /// Filled in by startupTEXT.addText from the current directory when the native side
            /// prints its working directory line.
            /// </summary>
            public string workingDir;
            
            
            public float resfac {
                get => globals.resfac_backingStore;
                set {
                    // Float equality is exact, so 0.5 and 0.5000001 count as a change and raise
                    // the event; the new value is stored either way.
                    if (value != globals.resfac_backingStore)
                    {
                        globals.resfacChange_event?.Invoke();
                    }
                    globals.resfac_backingStore = value;
                }
            }

           
            public int isweep {
              get => globals.isweep_backingStore;
              set {
                    if (value != globals.isweep_backingStore)
                    {
                        globals.isweepChange_event?.Invoke();
                        globals.isweep_backingStore = value;
                    }
                    globals.isweep_backingStore = value;
                }
            }


            public int istep
            {
                get => globals.istep_backingStore;
                set {
                    // Setting the same step again does nothing: no event fires and
                    // sweepAtLastistepChange keeps its value.
                    if(value != globals.istep_backingStore){
                        globals.istepChange_event?.Invoke();
                        globals.istep_backingStore = value;
                        // getCurrentSweep counts sweeps already appended; when setFortranData sets
                        // a new step, the current sweep's values are not yet added, so 30 recorded
                        // sweeps gives 30.
                        this.sweepAtLastistepChange = globals.getCurrentSweep();
                    }
                }
            }

            /// <summary>
            /// Indexed as [series][variable name], giving a list with one value per recorded sweep.
            /// </summary>
            public Dictionary<string, Dictionary<string, List<float>>> sortedValues;
            public bool steady_or_transient;
            private bool dumpAllSteps_backingStore;

            public bool dumpAllSteps {
                get => dumpAllSteps_backingStore;
                set {
                    // Each assignment of true, even when the flag is already true, first takes
                    // screenshots, and Wait blocks the caller until screenShotAll finishes; with
                    // no Window1 registered, the flag is only stored.
                    if (value) {
                        if( globals.Window1_instance != null)
                            abstractionsNamespace.Abstractions.screenShotAll(1).Wait();
                    }
                    dumpAllSteps_backingStore = value;
                }
           }
        }
        /// <summary>
        /// Holds default values until dataStoreConstructor runs; Variable and sortedValues are null
        /// then, which getCurrentSweep checks for.
        /// </summary>
        public static dataStruct dataStore;

        public static netSources_plot netSources_PlotInstance { get; private set; }
        /// <summary>
        /// Each SET_ method stores a control as it registers itself; the dynamic argument is cast
        /// at run time, so a wrong type fails only when the method is called, and each property
        /// reads null until its control registers.
        /// </summary>
        public static void SET_netSources_PlotInstance(dynamic input) => netSources_PlotInstance = (netSources_plot)input;

        public static spot_plot spot_plotInstance { get; private set; }
        public static void SET_spot_plotInstance(dynamic input) => spot_plotInstance = (spot_plot)input;

        public static residual_plot residual_plotInstance { get; private set; }
        public static void SET_residual_plotInstance(dynamic input) => residual_plotInstance = (residual_plot)input;

        public static whole_domain_max_plot whole_domain_max_plotInstance { get; private set; }
        public static void SET_whole_domain_max_plotInstance(dynamic input) => whole_domain_max_plotInstance = (whole_domain_max_plot)input;

        public static whole_domain_min_plot whole_domain_min_plotInstance { get; private set; }
        public static void SET_whole_domain_min_plotInstance(dynamic input) => whole_domain_min_plotInstance = (whole_domain_min_plot)input;

        public static max_plot max_plot_plotInstance { get; private set; }
        public static void SET_max_plot_plotInstance(dynamic input) => max_plot_plotInstance = (max_plot)input;


        public static startupTEXT startupTEXT_Instance { get; private set; }
        public static void SET_startupTEXT_Instance(dynamic input) => startupTEXT_Instance = (startupTEXT)input;

        public static ribbon ribbon_instance { get; private set; }
        public static void SET_ribbon_instance(dynamic input) => ribbon_instance = (ribbon)input;
        public static Window1 Window1_instance { get; private set; }
        public static void SET_Window1_instance(dynamic input) => Window1_instance = (Window1)input;
        public static dockingManager dockingManager_instance { get; private set; }
        public static void SET_dockingManager_instance(dynamic input) => dockingManager_instance = (dockingManager)input;

        public static statusBar statusBarInstance { get; private set; }
        public static void SET_statusBarInstance(dynamic input) => statusBarInstance = (statusBar)input;

        public static progressBar progressBarInstance { get; private set; }
        public static void SET_progressBarInstance(dynamic input) => progressBarInstance = (progressBar)input;










        /// <summary>
        /// n must not exceed the number of names parsed from varName, because setFortranData
        /// indexes dataStore.Variable from 0 to n-1.
        /// </summary>
        public static void dataStoreConstructor(int n, char[] varName)
        {



            // Sweeps already sent finish recording into the old lists first.
            Task.WaitAny(recordingTask);

            // Create OBJECT "dataStore"
            dataStore.NumberOfVariables = n;
            dataStore.Variable          = new List<string>();
            // Resetting isweep and istep raises their change events when they were nonzero;
            // istep's setter calls getCurrentSweep while sortedValues still holds the previous
            // run's lists, or gets 0 on the first run.
            dataStore.isweep            = 0;
            dataStore.istep             = 0;
            dataStore.lsweep            = 0;
            dataStore.lstep             = 0;
            dataStore.steady_or_transient   = false;
            // Assigning false skips the screenshot step in the dumpAllSteps setter.
            dataStore.dumpAllSteps          = false;

            // Names arrive as fixed four-character fields, so 12 characters "P1  U1  V1  " give
            // P1, U1 and V1 after Trim; characters beyond a multiple of four are ignored, so 10
            // characters yield two names.
            for (int fourLen = 4, i = 0; i < varName.Length / fourLen; i++)
            {
                string var  = varName[fourLen * i].ToString() + 
                              varName[fourLen * i + 1].ToString() + 
                              varName[fourLen * i + 2].ToString() +
                              varName[fourLen * i + 3].ToString();

                dataStore.Variable.Add(var.Trim());   // Populate variable names
            }
            // A fresh dictionary replaces the old one rather than clearing it, so the previous
            // run's lists are left unchanged.
            dataStore.sortedValues = new Dictionary<string, Dictionary<string, List<float>>>();
            foreach (string input in inputs)
            {
                Dictionary<string, List<float>> DictionaryEntry = new Dictionary<string, List<float>>();
                foreach (var variable in dataStore.Variable)
                {
                    // Two fields that trim to the same name make this Add throw ArgumentException.
                    DictionaryEntry.Add(variable, new List<float>());
                }
                dataStore.sortedValues.Add(input, DictionaryEntry);
            }


        } // / ####### Create First Dataset ####### /






        /// <summary>
        /// Arrays must hold at least NumberOfVariables entries, in the same order as
        /// dataStore.Variable. The call returns at once; recording happens on a pool thread, after
        /// the sweeps sent before.
        /// </summary>
        public static void setFortranData(float[] spotArr,
                                 float[] spotChangeArr,
                                 float[] minValArr,
                                 float[] maxValArr,
                                 float[] maxCorArr,
                                 float[] resiArr,
                                 float[] resiChngArr,
                                 float[] netSourceArr,
                                 int isweep,
                                 int istep,
                                 int lsweep,
                                 int lstep)
        {

            // ContinueWith's default options run each continuation when the previous one ends,
            // even if it faulted; the arrays are read only when it runs, so later writes by the
            // caller to the same arrays reach the recorded values.
            recordingTask = recordingTask.ContinueWith(_ => {

                // The non-short-circuit | runs every Contains; the two change arrays are not
                // checked, and nothing in this class sets the colour back.
                if (spotArr.Contains(float.NaN)
                    | minValArr.Contains(float.NaN)
                    | maxValArr.Contains(float.NaN)
                    | maxCorArr.Contains(float.NaN)
                    | resiArr.Contains(float.NaN)
                    | netSourceArr.Contains(float.NaN)
                    ) {
                    // Invoke blocks this pool thread until the UI thread has applied the colour,
                    // which also holds back the next queued sweep.
                    progressBarInstance.Dispatcher.Invoke(new Action(() =>
                    {
                        progressBarInstance.progressBar1.Foreground = Brushes.OrangeRed;
                    }));
                }


                for (int i = 0; i < dataStore.NumberOfVariables; i++)
                {
                    // Clamps each entry of the caller's maxCorArr to the range 1e-5 to 1e7: 3e7
                    // becomes 1e7 and 0 becomes 1e-5, while NaN fails both comparisons and passes
                    // through unchanged.
                    if (maxCorArr[i] > 0.1e8) {
                        maxCorArr[i] = (float)0.1e8;
                    }
                    if (maxCorArr[i] < 0.0000001e2){
                        maxCorArr[i] = (float)0.0000001e2;
                    }
                }


                // numbers should be sent here in the transient loops, then removed.
                dataStore.isweep = isweep;
                // Setting isweep first and then istep means the istep setter's sweep count leaves
                // out this sweep, whose values are appended below.
                dataStore.istep = istep;
                dataStore.lsweep = lsweep;
                dataStore.lstep = lstep;

                // This local hides the static inputs list; its keys must match the names
                // sortedValues was built from.
                Dictionary<string, float[]> inputs = new Dictionary<string, float[]>() {
                { "Value",spotArr }, { "ValueChange",spotChangeArr }, { "Low",minValArr },
                { "High",maxValArr }, { "Max",maxCorArr }, { "Error",resiArr },
                { "ErrorChange",resiChngArr }, { "NetSource",netSourceArr }
                };

                List<string> inputsKeys = inputs.Keys.ToList();
                int inputsLen = inputsKeys.Count();
                // Appends exactly one value per series per variable, so every list grows together
                // and its length equals the number of sweeps recorded.
                for (int inputNumber = 0; inputNumber < inputsLen; inputNumber++)
                {
                        string currentinput = inputsKeys[inputNumber];
                    for (int i = 0; i < dataStore.NumberOfVariables; i++) {
                        // Array i goes to variable i; an array shorter than NumberOfVariables
                        // throws IndexOutOfRangeException and faults this continuation.
                        dataStore.sortedValues[currentinput][dataStore.Variable[i]].Add(inputs[currentinput][i]);
                    }
                }

            }
           );   // Do these calculations in another thread so the calling thread is not held up
        } // / ########################### Add Data ########################### /



        

        /// <summary>
        /// Stores 100 times the argument, so 0.005 is held as about 0.5; the resfac setter raises
        /// its event only when the result differs from the stored value.
        /// </summary>
        public static void dynamicVariables( float resfacParam)
        {
            dataStore.resfac = resfacParam * 100;  // done because 0.005f*100 = 0.5000001 in float (C#), but =0.5 in fortran
        } // / ########################### Dynamic Variables Variables ########################### /

        public static void sleep()
        {
            // At the default 15 fps this is (int)66.67 = 66 ms; at 1 fps, which Program sets on
            // machines with fewer than four cores, it is 1000 ms.
            var ms = (int)(1.0 / fpsHolder * 1000); // frames per second in milliseconds
            System.Threading.Thread.Sleep(ms);
        }


        /// <summary>
        /// Parts of a minute are dropped and days are folded into hours: 1500 minutes is 1 day 1
        /// hour, printed as "25h 0m".
        /// </summary>
        public static string time_h_m(double minutes) {
            TimeSpan ts = TimeSpan.FromMinutes(minutes);
            
            string s = ts.Hours.ToString() + "h " + ts.Minutes.ToString() + "m";

            if (ts.Days != 0 )
            {
                s = ((ts.Days*24) + ts.Hours).ToString() + "h " + ts.Minutes.ToString() + "m";
            }
            return s;
        }
        public static string time_m_s(double seconds) {
            TimeSpan ts = TimeSpan.FromSeconds(seconds);

            // Fractional seconds are dropped, so 59.9 gives "0m 59s".
            string s = ts.Minutes.ToString() + "m " + ts.Seconds.ToString() + "s";

            // Hours and days are folded back into minutes, so 90 minutes prints "90m 0s".
            if (ts.Days != 0 || ts.Hours != 0) {
                s = ((ts.Days * 24 * 60) + (ts.Hours * 60) + ts.Minutes).ToString() + "m " + ts.Seconds.ToString() + "s";
            }
            return s;
        }


        /// <summary>
        /// Needs ribbon_instance registered; Invoke blocks until the UI thread has written the
        /// width into the text box.
        /// </summary>
        public static void steady_or_transient_cs(
            bool SOT,
            int slidingWindowWidth)
        {
            dataStore.steady_or_transient = SOT;
            ribbon_instance.Dispatcher.Invoke(new Action(()=> 
            {
                ribbon_instance.slidingWindowTextBox.Text = slidingWindowWidth.ToString();
            }   ));
        }


        public static int getCurrentSweep()
        {
            if (globals.dataStore.sortedValues == null) return 0;  // if we are switching problems in DP chamber, then avoid crash
            // Counts the Value series of the variable named P1, so a variable with that exact name
            // must exist; since setFortranData grows every list equally, this is the number of
            // sweeps recorded so far.
            return globals.dataStore.sortedValues["Value"]["P1"].Count();
        }

        public static int getTotalSweeps()
        {
            // 50 sweeps per step over 20 steps gives 1000; the result is 0 until lsweep and lstep
            // are set.
            return globals.dataStore.lsweep * globals.dataStore.lstep;
        }

        /// <summary>
        /// Only set_endReachedOverride writes this, and only to true, so once it is set endReached
        /// stays true.
        /// </summary>
        public static bool endReachedOverride { get; private set; }
        public static void set_endReachedOverride()
        {
            endReachedOverride = true;
        }


        public static bool endReached()
        {
           // Before any data, both counts are 0 and the second test fails; a run with lsweep and
           // lstep both 1 never passes this test without the override.
           bool endIsReached = globals.getCurrentSweep() ==  globals.getTotalSweeps()
                                && globals.getCurrentSweep() > 1; // addresses steady solve tails hitting end in a weird way

            if (endReachedOverride) endIsReached = endReachedOverride;
            return endIsReached;
        }

        /// <summary>
        /// Both go through the dumpAllSteps setter, so turning it on takes screenshots.
        /// </summary>
        public static void set_dumpAllStepsON () { dataStore.dumpAllSteps = true;  }
        public static void set_dumpAllStepsOFF() { dataStore.dumpAllSteps = false; }



    } // /class
} // /namespace
