/*
 * Declares a static P/Invoke binding to one native function that takes an int.
 */
using System.Runtime.InteropServices;

namespace LiveChartsProject
{
    public class cs_to_cpp_wrapper : System.Windows.Controls.Control
    {
        /// <summary>
        /// The DLL is loaded at the first call, which throws DllNotFoundException if it is missing.
        /// </summary>
        [DllImport("cs_to_fortran_pipeline.dll")]
        public static extern void callBackFunction(int callBackParameter);
    }
}
