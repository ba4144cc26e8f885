/*
 * Shows the solver's progress in a bar and a text line, driven by polling rather than by events.
 * The constructor registers the control in globals, then starts a pool task that reads dataStore's
 * counters every 50 ms and marshals each update onto the UI thread. Until the first sweep number
 * arrives, the bar shows an indeterminate "Loading..." state. When globals.endReached turns true,
 * the loop exits, the bar is filled and seven ribbon buttons are disabled.
 */
using System;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;

using abstractionsNamespace;

namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for progressbar.xaml
    /// </summary>
    public partial class progressBar : UserControl
    {

        public progressBar()
        {
            InitializeComponent();

            // Registering first lets setFortranData reach progressBar1 through globals to mark NaN
            // input.
            globals.SET_progressBarInstance(this);

            Task.Run((Action)(() => {
                // The end test runs after each pass, so the body runs at least once, and the loop
                // keeps polling until endReached turns true.
                do
                {
                    Thread.Sleep(50);
                    // isweep is 0 before the first sweep and again after dataStoreConstructor
                    // resets it, which puts the bar back into the Loading state.
                    if (globals.dataStore.isweep < 1)
                    {
                        // Invoke blocks the polling task until the UI thread has applied the
                        // update, so updates never queue up.
                        this.Dispatcher.Invoke((Action)(() => {
                            this.progressBar1.IsIndeterminate = true;
                            this.progress1Text.Text = "Loading...";
                        }));
                    }
                    else
                    {
                        this.Dispatcher.Invoke((Action)(() => {
                            this.progressBar1.IsIndeterminate = false;


                            string s = globals.dataStore.isweep.ToString() + " - Current sweep \n"
                            + globals.dataStore.lsweep.ToString() + " - Number of sweeps per step  \n\n"

                            + globals.dataStore.istep.ToString() + " - Current step \n"
                            + globals.dataStore.lstep.ToString() + " - Number of steps \n\n"

                            + globals.getCurrentSweep().ToString() + " - Current sweep in full simulation\n"
                            + globals.getTotalSweeps().ToString() + " - Total sweeps in simulation\n\n"

                            + globals.fpsHolder.ToString() + " - Current render rate (frames per second)";

                            this.progress1Text.ToolTip = s;
                            this.progressBar1.ToolTip = s;


                            // Leaves the value and text alone until at least one sweep is
                            // recorded, though the tooltip still updates.
                            if (globals.getCurrentSweep() >= 1)
                            {
                                // Counts sweeps across steps: with lsweep 50, istep 3 and isweep
                                // 10 this is 2*50+10 = 110, which against a total of 1000 shows
                                // 11.0%.
                                this.progressBar1.Value = (double)((globals.dataStore.istep - 1) * globals.dataStore.lsweep + globals.dataStore.isweep);
                                this.progressBar1.Maximum = (double)globals.getTotalSweeps();

                                globals.progressBarRatio = (double)this.progressBar1.Value / (double)this.progressBar1.Maximum;

                                var prog1txt =  "Sweep:" + globals.dataStore.isweep.ToString()
                                                + " | Step:" + globals.dataStore.istep.ToString()
                                                + "  (" + globals.progressBarRatio.ToString("0.0%") + ")";

                                if (Abstractions.earthIsPaused)
                                {
                                    prog1txt =  "Sweep:" + globals.dataStore.isweep.ToString()
                                                + " | Step:" + globals.dataStore.istep.ToString()
                                                + "  (" + globals.progressBarRatio.ToString("0.0%") + ") - PAUSED";
                                }


                                this.progress1Text.Text = prog1txt;
                            }
                        }));
                    }
                } while (!globals.endReached());

                // The final update shows the bar full, with value and maximum both set to the
                // total sweep count.
                this.Dispatcher.Invoke((Action)(() =>
                {
                    this.progressBar1.IsIndeterminate = false;
                    this.progressBar1.Value = (double)globals.getTotalSweeps();
                    this.progressBar1.Maximum = (double)globals.getTotalSweeps();
                    double ratio = (double)this.progressBar1.Value / (double)this.progressBar1.Maximum;
                    this.progress1Text.Text =
                       "Sweep:" + globals.dataStore.isweep.ToString() +
                        " | Step:" + globals.dataStore.istep.ToString()
                        + "  (" + ratio.ToString("0.0%") + ")";


                    // ribbon_instance must already be registered here, or reading its buttons
                    // throws.
                    ribbon r = LiveChartsProject.globals.ribbon_instance;
                    var buttons = new System.Collections.Generic.List<System.Windows.Controls.Ribbon.RibbonButton> {
                    r.Save_Results,
                    r.End_Job,
                    r.Abort,
                    r.Stop_MultiRun,
                    r.Reset_Relaxation,
                    r.Monitor_probe_location,
                    r.pauseEarth
                    };
                    // disable ribbon buttons
                    r.Dispatcher.Invoke(new System.Action(() => {
                        // The inner Invoke targets the ribbon's dispatcher; if that is the same UI
                        // thread as this control's, the action runs at once.
                        foreach (var button in buttons)
                        {
                            button.IsEnabled = false;
                        }
                    }));




                }));
            })   );
         
        }

    }
}
