/*
 * Registers itself in globals and runs a background task that polls the shared globals.dataStore
 * every 50 ms until globals.endReached() is true. Every control change goes through this control's
 * Dispatcher, because the task runs on a pool thread. The bar is indeterminate until a sweep
 * number arrives, and then shows the overall position and a tooltip summary. When the loop ends,
 * the bar is set to full and the ribbon buttons that only make sense during a run are disabled.
 */
using Microsoft.Win32;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Documents;
using System.Windows.Interop;


namespace LiveChartsProject {
    /// <summary>
    /// Interaction logic for progressbar.xaml
    /// </summary>
    public partial class progressBar : UserControl {
        public progressBar() {


            InitializeComponent();
            // The instance is published before the task starts because setFortranData later
            // colours progressBar1 through globals.progressBarInstance.
            globals.SET_progressBarInstance(this);

            Task.Run(() => { // define task that monitors progress and updates progress bar. 
                // A do-while, so at least one update runs even if the end has already been
                // reached. endReached is true once the recorded sweep count equals lsweep*lstep
                // and is above 1, or once the override is set.
                do { // loops until the end of the computation is reached

                    Thread.Sleep(50);


                    // isweep is 0 before the first data arrives and after dataStoreConstructor
                    // resets it, so a new run goes back to the loading state.
                    if (globals.dataStore.isweep < 1) {  // if Fortran special variable "sweep" hasn't been set yet, show an indeterminate progress bar. 
                        this.Dispatcher.Invoke(() => {
                            progressBar1.IsIndeterminate = true;
                            progress1Text.Text = LanguageManager.Instance["Progress_Loading"];
                        });
                    }

                    else {
                        this.Dispatcher.Invoke(() => {
                            progressBar1.IsIndeterminate = false;
                            // getCurrentSweep counts the entries in the "P1" Value series, so
                            // numbers are shown only after at least one sweep has been recorded.
                            if (globals.getCurrentSweep() >=1 ) {
                                // This is the overall sweep index across steps. For example, istep
                                // 2, lsweep 100 and isweep 30 give 100+30 = 130. With lstep 5, the
                                // Maximum is 500, the ratio is 0.26 and the text shows "26.0%".
                                progressBar1.Value = ((globals.dataStore.istep - 1) * globals.dataStore.lsweep) + globals.dataStore.isweep; // update value of progress bar
                                progressBar1.Maximum = globals.getTotalSweeps();
                                // The ratio is kept in globals so other code can read progress
                                // without touching this control.
                                globals.progressBarRatio = progressBar1.Value / progressBar1.Maximum;
                                var pctStr = globals.progressBarRatio.ToString("0.0%");
                                string progText;
                                // The paused format is chosen whenever Abstractions.earthIsPaused
                                // is set. Both formats get sweep, step and percent in that order.
                                if (abstractionsNamespace.Abstractions.earthIsPaused) progText = string.Format(LanguageManager.Instance["Progress_SweepStepPaused"], globals.dataStore.isweep, globals.dataStore.istep, pctStr);
                                else progText = string.Format(LanguageManager.Instance["Progress_SweepStep"], globals.dataStore.isweep, globals.dataStore.istep, pctStr);
                                progress1Text.Text = progText;
                            }

                            string progTipText = string.Format(LanguageManager.Instance["Progress_Tip_CurrentSweep"], globals.dataStore.isweep) + " \n"
                                + string.Format(LanguageManager.Instance["Progress_Tip_SweepsPerStep"], globals.dataStore.lsweep) + "  \n\n"
                                + string.Format(LanguageManager.Instance["Progress_Tip_CurrentStep"], globals.dataStore.istep) + " \n"
                                + string.Format(LanguageManager.Instance["Progress_Tip_NumberOfSteps"], globals.dataStore.lstep) + " \n\n"
                                + string.Format(LanguageManager.Instance["Progress_Tip_CurrentSweepFull"], globals.getCurrentSweep()) + "\n"
                                + string.Format(LanguageManager.Instance["Progress_Tip_TotalSweeps"], globals.getTotalSweeps()) + "\n\n"
                                + string.Format(LanguageManager.Instance["Progress_Tip_RenderRate"], globals.fpsHolder);
                            progress1Text.ToolTip = progTipText;
                            progressBar1.ToolTip = progTipText;
                        });
                    }
                } while (!globals.endReached());

                this.Dispatcher.Invoke(() => {
                    progressBar1.IsIndeterminate = false;
                    
                   // The final pass forces Value to equal Maximum, so the bar is shown full even
                   // if the last poll caught it short.
                   progressBar1.Value = globals.getTotalSweeps();
                    progressBar1.Maximum = globals.getTotalSweeps();
                    var progressRatio = progressBar1.Value / progressBar1.Maximum;
                    var progText = string.Format(LanguageManager.Instance["Progress_SweepStep"], globals.dataStore.isweep, globals.dataStore.istep, progressRatio.ToString("0.0%"));
                    progress1Text.Text = progText;

                    { // some of the buttons should only work while Fortran computation is occurring. When we stop cycling (end of computation reached) disable those buttons. 
                        var rib = globals.ribbon_instance;
                        // These are the run-only buttons; after the end of the run they are
                        // disabled and nothing here enables them again.
                        List<RibbonButton> buttons = new List<RibbonButton>() { rib.Save_Results, rib.End_Job, rib.Abort, rib.Stop_MultiRun, rib.Reset_Relaxation, rib.Monitor_probe_location, rib.pauseEarth };
                        rib.Dispatcher.Invoke(() => {
                            foreach (RibbonButton butt in buttons) butt.IsEnabled = false;
                        });
                    }
                });
            });
        }
    }
}
