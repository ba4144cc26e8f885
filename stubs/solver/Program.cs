// Stand-in for the solver host: the native process that starts the monitor window and feeds it a
// run. It does the host's part and no more: starts the window, declares the variables, names the
// window, logs a few lines, then feeds sweeps from a simple convergence formula and answers the
// commands the window sends back through the cs_to_fortran_pipeline stand-in. Windows only.
using System;
using System.Runtime.InteropServices;
using System.Threading;
using abstractionsNamespace;
using LiveChartsProject;

namespace SolverStandIn
{
    public static class Solver
    {
        [DllImport("cs_to_fortran_pipeline.dll")]
        private static extern int takeCallBackCode();

        private const int Steps = 3;
        private const int SweepsPerStep = 40;
        private static readonly string[] Names = { "P1", "U1", "V1", "T1" };

        private static bool paused;

        public static void Main()
        {
            LiveChartsProject.Program.Main();
            while (globals.Window1_instance == null || globals.ribbon_instance == null || globals.statusBarInstance == null
                   || globals.progressBarInstance == null || globals.startupTEXT_Instance == null)
                Thread.Sleep(100);
            // The window enables the ribbon itself once the plots exist.
            Window1.disableMainRibbon();

            // Fixed 4-character name fields, as the host passes them.
            string names = "";
            foreach (var name in Names) names += name.PadRight(4);
            globals.dataStoreConstructor(Names.Length, names.ToCharArray());
            Window1.setWindowName("Solver".ToCharArray(), "stand-in case".ToCharArray());
            globals.steady_or_transient_cs(false, 0);
            Log("Working directory: " + Environment.CurrentDirectory);
            Log("Stand-in solver: " + Steps + " steps of " + SweepsPerStep + " sweeps");
            for (int percent = 25; percent <= 100; percent += 25) Log("Reading case: " + percent + "% done");
            Log("Starting the run");
            globals.dynamicVariables(0.001f);

            var previous = new float[Names.Length];
            var previousResidual = new float[Names.Length];
            int sweep = 0;
            for (int step = 1; step <= Steps && !Answer(); step++)
            {
                for (sweep = 1; sweep <= SweepsPerStep; sweep++)
                {
                    while (paused) { Thread.Sleep(200); if (Answer()) break; }
                    if (Answer()) break;

                    int n = Names.Length;
                    float[] value = new float[n], change = new float[n], low = new float[n], high = new float[n],
                            maxCorrection = new float[n], residual = new float[n], residualChange = new float[n], netSource = new float[n];
                    for (int i = 0; i < n; i++)
                    {
                        // Each variable approaches its target (i + 1) * step; residuals fall by a decade every 10 sweeps.
                        double target = (i + 1) * step;
                        value[i] = (float)(target * (1 - Math.Exp(-sweep / (5.0 + i))));
                        change[i] = value[i] - previous[i];
                        low[i] = (float)(value[i] - 0.5 * Math.Exp(-sweep / 8.0));
                        high[i] = (float)(value[i] + 0.5 * Math.Exp(-sweep / 8.0));
                        maxCorrection[i] = Math.Abs(change[i]);
                        residual[i] = (float)((i + 1) * Math.Pow(10, -sweep / 10.0));
                        residualChange[i] = residual[i] - previousResidual[i];
                        netSource[i] = (float)(0.1 * residual[i]);
                        previous[i] = value[i];
                        previousResidual[i] = residual[i];
                    }
                    globals.setFortranData(value, change, low, high, maxCorrection, residual, residualChange, netSource,
                                           sweep, step, SweepsPerStep, Steps);
                    globals.sleep();
                }
                Abstractions.csStartFileDump();
                Abstractions.csEndFileDump(sweep - 1); // the last sweep sent
            }

            Abstractions.earthPlotAll_cs();
            Console.WriteLine("Run finished; close the window to end.");
            while (true)
            {
                Thread.Sleep(200);
                Answer();
            }
        }

        private static void Log(string line) => startupTEXT.addText(line.ToCharArray(), line.Length);

        private static bool stopped;

        /// <summary>Reads the next command from the window and acts on it; true once the run is to stop.</summary>
        private static bool Answer()
        {
            int code = takeCallBackCode();
            if (code != 0) Console.WriteLine("command from the window: " + code);
            switch (code)
            {
                case 9: paused = !paused; break;
                case 2: stopped = true; break;
                case 3: Environment.Exit(3); break;
                case 8:
                case 10: Environment.Exit(0); break;
            }
            return stopped;
        }
    }
}
