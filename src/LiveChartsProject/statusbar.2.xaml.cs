/*
 * Status-bar control that shows the working directory and the elapsed and estimated remaining
 * solver time. The constructor registers the instance in globals, starts a stopwatch and launches
 * four pool tasks sharing captured locals: one formats elapsed time every 10 s, one writes the
 * working directory once it appears, one re-estimates remaining time whenever the sweep counter
 * changes, and one pushes both time strings to the label every second. The estimating task also
 * picks the time format and can lower globals.fpsHolder.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Windows.Controls.Primitives;

using System.Windows.Threading;
using System.Diagnostics;

namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for statusBar.xaml
    /// </summary>
    public partial class statusBar : System.Windows.Controls.UserControl
    {
        public statusBar()
        {
            InitializeComponent();
            globals.SET_statusBarInstance(this);


            String timeElapsed_str = "NA";
            String timeRemaining_str = "NA";
            Stopwatch stopWatch = new Stopwatch();

            stopWatch.Start();

            // Baseline progress for the first remaining-time estimate; the estimator moves it
            // forward after each sweep change.
            var startProgressRatio = globals.progressBarRatio;


            // Set by the estimating task: true while elapsed plus estimated remaining stays under
            // an hour, choosing minutes:seconds over hours:minutes for both strings.
            bool bUseSeconds = true;

            var elapsedTimeThread = Task.Run(() =>
            {

                do
                {
                    Thread.Sleep(10000);
                    TimeSpan ts = stopWatch.Elapsed;
                    if(bUseSeconds)
                    {
                        // time_m_s takes seconds while time_h_m takes minutes, hence TotalSeconds
                        // here and TotalMinutes below.
                        timeElapsed_str = globals.time_m_s(ts.TotalSeconds);
                    } else
                    {
                        timeElapsed_str = globals.time_h_m(ts.TotalMinutes);
                    }


                } while (!globals.endReached());

            });

            var updateWorkingDir = Task.Run(() =>
            {
                while (!globals.endReached())
                {
                    Thread.Sleep(100);
                    if (globals.dataStore.workingDir != null)
                    {
                        Dispatcher.Invoke(new Action(
                            () => {
                                statusBar_workDir.Content = "Current directory:  " + globals.dataStore.workingDir + "  ";
                            }));
                        // The directory is written once; the loop stops at the first non-null
                        // value.
                        break;
                    }
                }
            });

            var remainingTimeThread = Task.Run(() =>
            {
                // date1 marks the start of the current measuring interval and is reset after each
                // sweep change.
                DateTime date1 = DateTime.Now;
                DateTime date2;
                var oldSweep = globals.getCurrentSweep();
                var currentSweep = 0;

                var oldStep = globals.dataStore.istep;
                var currentStep = 0;

                double currentProgressRatio = 0;

                double[] timeArray = { 0.0, 0.0, 0.0 };

                do
                {
                    Thread.Sleep(2000);
                    currentSweep = globals.getCurrentSweep();
                    currentStep = globals.dataStore.istep;
                    currentProgressRatio = globals.progressBarRatio + 0.0;
                    // Estimates only when the sweep counter has moved, so each interval covers at
                    // least one whole sweep.
                    if (oldSweep != currentSweep)
                    {
                        date2 = DateTime.Now;
                        Double date_diff_sec = (date2 - date1).TotalSeconds;

                        // Rates per minute: 3 sweeps in 9 s give 60*3/9 = 20 sweeps per minute;
                        // the next line does the same for steps.
                        Double etas_guess_start = (60.0 * (currentSweep - oldSweep)) / date_diff_sec;
                        Double etas_gussot_start = (60.0 * (currentStep - oldStep)) / date_diff_sec;


                        Double progressRatioDiff = currentProgressRatio - startProgressRatio;


                        // Above 1200 sweeps or 45 steps per minute, globals.fpsHolder is set to 4;
                        // nothing here raises it again.
                        if(etas_guess_start > 1200 | etas_gussot_start > 45)
                        {
                            globals.fpsHolder = 4;
                        }

                        // Linear extrapolation from progress made in the interval: 20 s moving
                        // progress from 0.2 to 0.3 gives 20*(1-0.3)/0.1 = 140 s. A zero starting
                        // ratio forces 0 instead.
                        Double tRemaining = date_diff_sec * (1.0 - globals.progressBarRatio) / (globals.progressBarRatio - startProgressRatio);
                        if (startProgressRatio == 0)
                            tRemaining = 0;

                        // The last three estimates are kept newest first; an infinite estimate,
                        // from no progress in the interval, leaves the previous value in slot 0.
                        timeArray[2] = timeArray[1];
                        timeArray[1] = timeArray[0];
                        if (!Double.IsInfinity(tRemaining))
                        {
                            timeArray[0] = tRemaining;
                        }

                        double limit = 2;
                        // && binds tighter than ||, so this is ratio above 2, or below -2 with a
                        // nonzero previous value. A sharp drop, such as previous 300 s and new 100
                        // s, is damped to 150 s before averaging.
                        if (timeArray[1] / timeArray[0] > limit || timeArray[1] / timeArray[0] < -limit && timeArray[1] != 0)
                        {
                            timeArray[0] = timeArray[1] * 0.5;
                        }

                        // Stabilize
                        tRemaining = (timeArray[0] + timeArray[1] + timeArray[2]) / 3;


                        if (bUseSeconds)
                        {
                            timeRemaining_str = globals.time_m_s(tRemaining);
                        } else
                        {
                            // time_h_m expects minutes, so the seconds estimate is divided by 60.
                            timeRemaining_str = globals.time_h_m(tRemaining/60);
                        }

                        // Baselines move to now so the next estimate covers only the next
                        // interval.
                        oldSweep = globals.getCurrentSweep();
                        oldStep = globals.dataStore.istep;
                        startProgressRatio = globals.progressBarRatio + 0.0;
                        date1 = DateTime.Now;

                        // 2000 s elapsed plus 1500 s remaining is 3500 s, under 3600, so seconds
                        // formatting continues.
                        bUseSeconds = stopWatch.Elapsed.TotalSeconds + tRemaining < 3600 ? true : false;

                    }

                } while (!globals.endReached());



            });

            // Refreshes the label every second from the strings the other tasks update, so new
            // values show within a second.
            var statusBarTimeThread = Task.Run(() =>
            {
                do
                {
                    Thread.Sleep(1000);
                    Dispatcher.Invoke(new Action(
                        () => {
                            statusBar_time.Content = "  Time elapsed: " + timeElapsed_str + ", remaining: " + timeRemaining_str;
                        }));
                } while (!globals.endReached());
            });
        }
    }
}
