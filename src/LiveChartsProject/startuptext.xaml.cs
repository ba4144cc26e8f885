using System.Windows.Controls;
using System.Windows.Documents;

namespace LiveChartsProject
{

    public partial class startupTEXT : UserControl
    {

        public startupTEXT()
        {
            InitializeComponent();
            globals.SET_startupTEXT_Instance(this);
        }

        static string textBeforeProgressLine { get; set; }
        /// <summary>
        /// Returns 1 when the control is not yet registered, so early log lines are dropped rather
        /// than queued; 0 otherwise.
        /// </summary>
        public static int addText(char[] inputText, int lineLength)
        {
            if (globals.startupTEXT_Instance == null) {
                return 1; // execution should come here if DEBUG option is on, but the main window is still starting up
            }

            startupTEXT startupInstance = globals.startupTEXT_Instance;


            string inputToString = new string(inputText);

            if (inputToString.Contains("Working directory:"))
            {
                // The path recorded is this process's current directory, not text parsed from the
                // line.
                var path = System.IO.Directory.GetCurrentDirectory();
                globals.dataStore.workingDir = path;
            }
            




            // Progress lines replace the previous progress line: the box is rebuilt from the text
            // saved after the last ordinary line, then the new line is appended and ended, so the
            // next ordinary line starts on its own line.
            if (inputToString.Contains("% done")) {
                startupInstance.Dispatcher.Invoke(new System.Action(() => {
                    startupInstance.startupText_richTextBox.Document.Blocks.Clear();
                    startupInstance.startupText_richTextBox.AppendText(textBeforeProgressLine);
                    startupInstance.startupText_richTextBox.AppendText(inputToString.Trim());
                    startupInstance.startupText_richTextBox.AppendText("\n");
                    startupInstance.startupText_richTextBox.ScrollToEnd();
                }));
                
            } else {
                startupInstance.Dispatcher.Invoke(new System.Action(() => {
                    startupInstance.startupText_richTextBox.AppendText(inputToString.Trim());
                    startupInstance.startupText_richTextBox.AppendText("\n");
                    startupInstance.startupText_richTextBox.ScrollToEnd();

                    // Snapshot of the full text so the next progress line can restore it.
                    TextRange tr = new TextRange(startupInstance.startupText_richTextBox.Document.ContentStart, startupInstance.startupText_richTextBox.Document.ContentEnd);
                    textBeforeProgressLine = tr.Text;
                }));
            }





            return 0;
        }



    }
}
