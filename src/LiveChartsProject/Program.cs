using System;
using System.Windows.Threading;
using System.Threading;
using Wpf.CartesianChart.BasicLine;
using System.Windows;

namespace LiveChartsProject {
    public static class Program {
        public static DateTime mainThreadStartTime;
        /// <summary>
        /// The UI runs on its own thread, and Main carries on with the checks below while the
        /// window starts.
        /// </summary>
        public static void Main() {
            mainThreadStartTime = DateTime.Now; // <-- Start time
            Thread workerThread = new Thread(() => {
                // The main work of the thread (UI)
                // Set the language before the window is created
                LanguageManager.cppSetWin32Language(LanguageManager.Instance.CurrentCulture.ToString());
                Window win = new Window1();
                win.Show();
                // The window's Closing handler has told the native side (8, or 10 after the run).
                // Makes Dispatcher.Run below return, which ends this thread.
                win.Closed += (s, e) => win.Dispatcher.InvokeShutdown(); // shuts down the window's dispatcher, but not the entire program.
                try {
                    Dispatcher.Run();
                }
                catch (Exception) {
                    // The window ends with this thread, so the native side is told as on a close.
                    cs_to_cpp_wrapper.callBackFunction(8);
                }
            });
            // WPF windows require an STA thread, and the apartment must be set before Start.
            workerThread.SetApartmentState(ApartmentState.STA);
            workerThread.Start();

            // Enable debug output if the debug log file exists
            if (System.IO.File.Exists("DEBUG_cs.log")) {
                // The file is looked up relative to the current directory.
                ribbon.DebugOnOff = true;
            }

            // Check CPU cores, warn if too few
            int cores = Environment.ProcessorCount;
            // The message box blocks Main, but not the UI thread, until it is dismissed.
            if (cores < 2) {
                var lowCoreMsg = string.Format(LanguageManager.Instance["Msg_LowCoreWarning"], cores);

                MessageBox.Show(
                    lowCoreMsg,
                    LanguageManager.Instance["Msg_Warning"],
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            // Also applies below 2 cores. At 1 fps, globals.sleep() waits 1000 ms.
            if (cores < 4) {
                globals.fpsHolder = 1; // Set to 1 fps instead of 15. Graphs updating at a high rate would ruin performance. 
            }
        }
    }
}
