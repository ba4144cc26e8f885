using abstractionsNamespace;
using System;
using System.Windows;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using LiveCharts.Wpf;
using Wpf.CartesianChart.BasicLine;


namespace LiveChartsProject {
    /// <summary>
    /// Shared state used from the UI thread, the progress poller, pool tasks and the native
    /// callbacks.
    /// </summary>
    public static class globals {

        // GLOBAL OBJECTS 

        public static netSources_plot netSources_PlotInstance { get; private set; }
        /// <summary>
        /// The argument is dynamic, so the conversion to the property type is checked at run time
        /// and fails there on a wrong type.
        /// </summary>
        public static void SET_netSources_PlotInstance(dynamic input) => netSources_PlotInstance = input; // netSource graph object assigned to this.

        public static spot_plot spot_plotInstance { get; private set; }
        public static void SET_spot_plotInstance(dynamic input) => spot_plotInstance = input;

        public static residual_plot residual_plotInstance { get; private set; }
        public static void SET_residual_plotInstance(dynamic input) => residual_plotInstance = input;

        public static whole_domain_max_plot whole_domain_max_plotInstance { get; private set; }
        public static void SET_whole_domain_max_plotInstance(dynamic input) => whole_domain_max_plotInstance = input;

        public static whole_domain_min_plot whole_domain_min_plotInstance { get; private set; }
        public static void SET_whole_domain_min_plotInstance(dynamic input) => whole_domain_min_plotInstance = input;

        public static max_plot max_plot_plotInstance { get; private set; }
        public static void SET_max_plot_plotInstance(dynamic input) => max_plot_plotInstance = input;

        public static startupTEXT startupTEXT_Instance { get; private set; }
        public static void SET_startupTEXT_Instance(dynamic input) => startupTEXT_Instance = input;

        public static ribbon ribbon_instance { get; private set; }
        public static void SET_ribbon_instance(dynamic input) => ribbon_instance = input;

        public static Window1 Window1_instance { get; private set; }
        public static void SET_Window1_instance(dynamic input) => Window1_instance = input;

        public static dockingManager dockingManager_instance { get; private set; }
        public static void SET_dockingManager_instance(dynamic input) => dockingManager_instance = input;

        public static statusBar statusBarInstance { get; private set; }
        public static void SET_statusBarInstance(dynamic input) => statusBarInstance = input;

        public static progressBar progressBarInstance { get; private set; }
        public static void SET_progressBarInstance(dynamic input) => progressBarInstance = input;


        // GLOBAL VARIALBE STORAGE

        public static dataStruct dataStore;


        /// <summary>
        /// resfac, isweep and istep store their values in static fields of globals, so every copy
        /// of this struct sees the same values. The other fields are per copy, so write them
        /// through globals.dataStore directly.
        /// </summary>
        public struct dataStruct {  // Declare which variables you want to make dynamic and create a public void changed event hook.

            public List<string> Variable; // store variable names as string list
            public int NumberOfVariables;
            public List<float> NetSource;
            public int sweepAtLastistepChange;
            public int lsweep;
            public int lstep;
            public string workingDir;



            private bool dumpAllSteps_backingStore;

            public float resfac {
                get => resfac_backingStore;
                set {
                    // The event is raised before the new value is stored, so handlers still read
                    // the old resfac. isweep and istep behave the same way.
                    if (value != resfac_backingStore)
                        resfacChange_event?.Invoke();
                    resfac_backingStore = value;
                }
            }
            public int isweep {
                get => isweep_backingStore;
                set {
                    if (value != isweep_backingStore) {
                        isweepChange_event?.Invoke();
                        isweep_backingStore = value;
                    }
                    globals.isweep_backingStore = value;
                }
            }
            public int istep {
                get => istep_backingStore;
                set {
                    if (value != istep_backingStore) {
                        istepChange_event?.Invoke();
                        istep_backingStore = value;
                        // The sweep count before this sweep's values are appended.
                        sweepAtLastistepChange = getCurrentSweep();
                    }
                }
            }

            /// <summary>
            /// History per output kind and variable. Each setFortranData call appends one value to
            /// every list, and the lists are cleared only by dataStoreConstructor.
            /// </summary>
            public Dictionary<string, Dictionary<string, List<float>>> sortedValues; // sortedValues["value"]["val1"]

            public bool steady_or_transient;

            public bool dumpAllSteps {
                get => dumpAllSteps_backingStore;
                set {
                    // Blocks the calling thread until the screenshot task completes, and only when
                    // the main window exists.
                    if (value && Window1_instance != null) Abstractions.screenShotAll(1).Wait();

                    dumpAllSteps_backingStore = value;
                }
            }
        }


        public delegate void varChange();
        public static event varChange istepChange_event;
        public static event varChange isweepChange_event;
        public static event varChange resfacChange_event;

        private static int istep_backingStore = 0;
        private static int isweep_backingStore = 0;
        private static float resfac_backingStore = 0.0f;
        /// <summary>
        /// These keys must match the keys of the dictionary built in setFortranData, or the lookup
        /// there fails.
        /// </summary>
        private static List<string> inputs = new List<string>() { "Value", "ValueChange", "Low", "High", "Max", "Error", "ErrorChange", "NetSource" }; // variables to act as keys, used in sortedvalues
        /// <summary>
        /// The recording of the last sweep sent. Each setFortranData call records after it, so
        /// sweeps are appended one at a time and in the order they were sent.
        /// </summary>
        private static Task recordingTask = Task.CompletedTask;
        public static int fpsHolder = 15;
        public static double progressBarRatio = 0;

        public static bool loadLayoutOnStartUP = false;
        public static bool layoutLoaded = false; // flag to make sure that if layout is loaded on startup, it can't immediately be loaded a 2nd time if user is sloppy and hits button twice



        // FUNCTIONS /////////////////////////////////////////////////////////////////////////////////////////////////////
        // data / dataStore functions

        public static void dataStoreConstructor(int n, char[] varName) { // constructor for above dataStore, clears old 
            // Resets all run data. n must not exceed varName.Length/4, because setFortranData
            // indexes Variable up to n-1.
            Task.WaitAny(recordingTask); // sweeps already sent finish recording into the old lists first
            dataStore.NumberOfVariables = n;

            dataStore.Variable = new List<string>(); // clears the list. 
            // Zero keeps the progress bar indeterminate until real sweep data arrives.
            dataStore.isweep = 0; // set timestep = 0; so  switch in "sectorfile" doesn't freak out. 
            dataStore.istep = 0;
            dataStore.lsweep = 0;
            dataStore.lstep = 0;
            dataStore.steady_or_transient = false;
            dataStore.dumpAllSteps = false;

            // Each name is a fixed 4-char block; a leftover partial block is ignored. For example,
            // 10 chars give 2 names. Names are trimmed, so two names that trim to the same text
            // make the Add below throw.
            int nameLength = 4;//  We're parsing a huge list of 4-letter Fortran variable names. So multiples of 4 only. 
            for (int i = 0; i < varName.Length / nameLength; i++) {
                string loc = varName[nameLength * i].ToString() + varName[(nameLength * i) + 1].ToString() + varName[(nameLength * i) + 2].ToString() + varName[(nameLength * i) + 3].ToString();
                dataStore.Variable.Add(loc.Trim()); // add the C# array of 4-letter substrings to a list of strings 

            }

            dataStore.sortedValues = new Dictionary<string, Dictionary<string, List<float>>> { };
            foreach (var val in inputs) // for each value in inputs["Value","ValueChange","min"...] so sortedValues["Value"], 
                                        // sortedValues["ValueChange"]
            {
                Dictionary<string, List<float>> loc = new Dictionary<string, List<float>> { };
                foreach (var varr in dataStore.Variable) {
                    loc.Add(varr, new List<float> { }); // so sortedValues["Value"]["u"] gets declared
                }
                dataStore.sortedValues.Add(val, loc);
            }
        }


        public static void setFortranData(float[] spotArr, float[] spotChangeArr, float[] minValArr, float[] maxValArr, float[] maxCorArr,
                                                            float[] resiArr, float[] resiChngArr, float[] netSourceArr, int isweep, int istep, int lsweep, int lstep) {
            // Returns at once; the arrays are read and modified on a pool thread after the caller
            // continues, once the sweeps sent before are recorded. Each array needs at least
            // NumberOfVariables entries.
            recordingTask = recordingTask.ContinueWith(_ => { // single thread to do all the array assigments. 
                // A NaN in any of the six checked arrays turns the bar orange-red.
                if (spotArr.Contains(float.NaN) | minValArr.Contains(float.NaN) | maxValArr.Contains(float.NaN) | 
                    maxCorArr.Contains(float.NaN) | resiArr.Contains(float.NaN) | netSourceArr.Contains(float.NaN)) {
                    globals.progressBarInstance.Dispatcher.Invoke(() => {
                        globals.progressBarInstance.progressBar1.Foreground = Brushes.OrangeRed;
                    });
                }

                for (int i = 0; i < dataStore.NumberOfVariables; i++) { // outher loop over variables, want to be able to ask for entire "array" of each variable. 
                    
                    //## SPECIAL VARIABLE substitution instead of assigning.
                    if (maxCorArr[i] > 10000000) { maxCorArr[i] = 10000000; }
                    // Clamps in place to [0.00001, 10000000], so the caller's array changes too.
                    // For example, 0 becomes 0.00001. NaN fails both tests and passes through
                    // unchanged.
                    if (maxCorArr[i] < 0.00001) { maxCorArr[i] = 0.00001f; }
                }

                
                // Counters, and their change events, are updated before this call's values are
                // appended.
                dataStore.isweep = isweep;
                dataStore.istep = istep;
                dataStore.lsweep = lsweep;
                dataStore.lstep = lstep;

                // ASSIGN ARRAY INPUTS COMPILING FROM FORTRAN MODEL
                Dictionary<string, float[]> loc = new Dictionary<string, float[]>() {

                                    { "Value", spotArr },
                                    { "ValueChange", spotChangeArr },
                                    { "Low", minValArr },
                                    { "High", maxValArr },
                                    { "Max", maxCorArr },
                                    { "Error", resiArr },
                                    { "ErrorChange", resiChngArr },
                                    { "NetSource", netSourceArr }
                };
                var arrKeys = loc.Keys.ToList();
                {
                    for (int j = 0; j < arrKeys.Count; j++) {
                        var tag = arrKeys[j];


                        for (int i = 0; i < dataStore.NumberOfVariables; i++) { // outher loop over variables, want to be able to ask for entire "array" of each variable. 
                            {
                                dataStore.sortedValues[tag][dataStore.Variable[i]].Add(loc[tag][i]);
                            }

                        }
                    }
                }
            });

        }

        public static void dynamicVariables(float resfacParam) {
            // Scaled by 100: 0.25 becomes 25.
            dataStore.resfac = 100 * resfacParam; // x-axis of residual plot
        }

        public static void sleep() { // sleep in C# acts differntly than sleep() within Fortran .for code
            // One frame period in ms: 15 fps gives 66, and 1 fps gives 1000.
            int baseSleepTime = (int)((1.0 / fpsHolder) * 1000);
            Thread.Sleep(baseSleepTime);
        }

        /// <summary>
        /// Days are folded into hours. For example, 1500 minutes is "25h 0m".
        /// </summary>
        public static string time_h_m(double minutes) {
            TimeSpan t = TimeSpan.FromMinutes(minutes);
            string answer = t.Hours.ToString() + "h " + t.Minutes.ToString() + "m";

            if (t.Days != 0) // multiday timespans, for super long runs
                answer = ((t.Days * 24) + t.Hours).ToString() + "h " + t.Minutes.ToString() + "m";
            return answer;
        }
        /// <summary>
        /// Hours and days are folded into minutes. For example, 3725 s is "62m 5s".
        /// </summary>
        public static string time_m_s(double seconds) {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            string answer = t.Minutes.ToString() + "m " + t.Seconds.ToString() + "s";

            if (t.Days != 0 || t.Hours != 0) // For super long runs. 
                answer = ((t.Days * 24 * 60) + (t.Hours * 60) + t.Minutes).ToString() + "m " + t.Seconds.ToString() + "s";
            return answer;
        }

        public static void steady_or_transient_cs(bool SOT, int slidingWindowWidth) {
            dataStore.steady_or_transient = SOT;
            // The text box belongs to the ribbon's thread, so the write is marshalled there.
            ribbon_instance.Dispatcher.Invoke(() => {
                ribbon_instance.slidingWindowTextBox.Text = slidingWindowWidth.ToString();
            });
        }
        /// <summary>
        /// The number of sweeps recorded, read from the length of the "P1" series of "Value"; 0
        /// before dataStoreConstructor has built sortedValues.
        /// </summary>
        public static int getCurrentSweep() {

            if (dataStore.sortedValues == null) return 0;
            return dataStore.sortedValues["Value"]["P1"].Count();

        }

        /// <summary>
        /// For example, lsweep=10 and lstep=5 give 50. It is 0 until both are set.
        /// </summary>
        public static int getTotalSweeps() {

            return dataStore.lsweep * dataStore.lstep;
        }

        public static bool endReachedOverride { get; private set; } = false;
        public static void set_endReachedOverride() => endReachedOverride = true;

        public static bool endReached() {
            var test = getCurrentSweep() == getTotalSweeps() && getCurrentSweep() > 1;

            // Once set_endReachedOverride has run this always returns true; nothing here resets
            // the override.
            if (endReachedOverride) { test = endReachedOverride; }

            return test;



        }

        public static void set_dumpAllStepsON() {
            dataStore.dumpAllSteps = true;
        }
        public static void set_dumpAllStepsOFF() {
            dataStore.dumpAllSteps = false;
        }
    }
}
