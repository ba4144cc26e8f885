using System;
using System.Windows;
using System.Threading;
using System.IO;

using abstractionsNamespace;

namespace LiveChartsProject
{
    public static class Program
    {

        public static DateTime mainThreadStartTime;

        public static void Main()
        {
            mainThreadStartTime = DateTime.Now;

            Thread t = new Thread(() =>
            {
                var win = new Window1();
                win.Show();

                // The window's Closing handler has told the native side (8, or 10 after the
                // run); closing stops this thread's dispatcher.
                win.Closed += (s, e) =>
                {
                    win.Dispatcher.InvokeShutdown();

                };

                try
                {
                    System.Windows.Threading.Dispatcher.Run();
                } catch(Exception)
                {
                    // An exception escaping the UI message loop ends this thread and its window,
                    // so the native side is told as on a close.
                    cs_to_cpp_wrapper.callBackFunction(8);
                }


            });
            // WPF windows require an STA thread with its own dispatcher.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();


            // Debug logging is enabled by the presence of this file in the working directory.
            if (File.Exists("DEBUG_cs.log")){
                ribbon.DebugOnOff = true;
            }


            int n = Environment.ProcessorCount;
            if (n<2)
            {
                var text = "This machine has " + n.ToString() + " cores\n" + 
                            "It may take a long time to run the simulation.";
                System.Windows.MessageBox.Show(text, "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            if (n < 4)
            {
                // Machines with fewer than four cores render at one frame per second to leave CPU
                // for the solver.
                globals.fpsHolder = 1;  
            }









        }

    }
}
