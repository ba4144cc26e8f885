using System;
using System.Windows.Controls;
using System.Threading.Tasks;
using System.Threading;

using LiveChartsProject;

namespace abstractionsNamespace
{
  public partial class Abstractions: UserControl
  {
    /// <summary>
    /// Runs at end of a run: waits for layout, saves/loads layouts on the UI thread, then
    /// screenshots all charts. Returns 0 only if the screenshot task ran to completion, else 1.
    /// </summary>
    public static int earthPlotAll_cs()
    {
      // The 2 s pause applies only when the main thread started under 10 s ago, giving the layout
      // time to load.
      if((DateTime.Now -Program.mainThreadStartTime).TotalSeconds<10)
      {
        Thread.Sleep(2000);  // in millseconds
      } // end-if time sufficient for layout load 
      globals.set_endReachedOverride();
      bool isFinished = false; 
      // Wait() blocks until the dispatcher has started the lambda, not until its awaited load
      // finishes, so the loop below waits for the flag the lambda sets at its end.
      globals.Window1_instance.Dispatcher.InvokeAsync<Task>(
        async () => // lambda function
        {
          if(globals.loadLayoutOnStartUP==true)
          {
            SaveLayoutFile(null);
          } // end-if saveLayout in the start-up-file
          if(globals.layoutLoaded==true)
          {
            string installationFolder = System.Environment.GetEnvironmentVariable("PHOENICS");
            // Path comes from the PHOENICS environment variable; if it is unset the path starts at
            // "\d_allpro".
            string end_run_layout = installationFolder+"\\d_allpro\\EndOfRunLayoutTemplate.xml";
            await LoadLayoutFile(end_run_layout); 
          } // end-if loadLayout
          isFinished = true;
        }).Wait(); // end-lambda ...

      while(!isFinished && !globals.Window1_instance.Dispatcher.HasShutdownStarted) // a closed window runs no lambda
      {
        Thread.Sleep(1000);
      } // end-while GUI process not finished
      // Screenshots run after the dispatcher call, so layout changes are queued first.
      Task t=screenShotAll(2);
      try { t.Wait(); } catch (AggregateException) { } // a faulted or cancelled task gives 1 below
      if(t.Status == TaskStatus.RanToCompletion)
      {
        return(0);
      } // end-if
      else // a problem of some type
      {
        return(1);
      } // end-else a problem
    } // end-of-fn
    
    internal static bool earthIsPaused = false;
    internal static bool istepChange_boolean = false;
    public static int warningMessageCounter = 0;
    private static int istepChange_counter = 0;
    internal static string lastClickedLine = "";
    internal static bool dataClickOnly = false;
    private static bool earthFileDump = false;
  } // end-of-class
} // end-of-NS
