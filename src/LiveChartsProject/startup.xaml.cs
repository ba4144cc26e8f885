/*
 * Feeds startup console text, given as a char array, into the startup rich text box on its
 * dispatcher. Ordinary lines are appended and a snapshot of the whole box is kept. A line
 * containing "% done" clears the box and redraws that snapshot followed by the new line, so
 * progress lines replace each other instead of piling up.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Documents;
using System.Windows;

namespace LiveChartsProject {
    /// <summary>
    /// Interaction logic for startup.xaml
    /// </summary>
    public partial class startupTEXT : UserControl {
        public startupTEXT() {
            InitializeComponent();
            globals.SET_startupTEXT_Instance(this);
        }

        private static string textBeforeProgressLine { get; set; }
        static public int addText(char[] inputText, int lineLength) {

            // The method returns 1 when the control has not been created yet, so no text is
            // stored, and 0 otherwise.
            if ((object)globals.startupTEXT_Instance == null) { return 1; } // kills this function if the control hasn't been initialized. 
            var startupInstance = globals.startupTEXT_Instance;


            var inputToString = new string(inputText);

            // The directory is taken from the process's current directory, not parsed from the
            // line's text.
            if (inputToString.Contains("Working directory:")) {
                string workingDir = Directory.GetCurrentDirectory();
                globals.dataStore.workingDir = workingDir;
            }

            if (inputToString.Contains("% done")) {
                startupInstance.Dispatcher.Invoke(() => {
                    
                    startupInstance.startupText_richTextBox.Document.Blocks.Clear();

                   startupInstance.startupText_richTextBox.AppendText(textBeforeProgressLine);
                   startupInstance.startupText_richTextBox.AppendText(inputToString.Trim());
                   startupInstance.startupText_richTextBox.ScrollToEnd();
                });
            }
            else {
                startupInstance.Dispatcher.Invoke(() => {
                    startupInstance.startupText_richTextBox.AppendText(inputToString.Trim());
                startupInstance.startupText_richTextBox.AppendText("\n");
                startupInstance.startupText_richTextBox.ScrollToEnd();

                    TextRange text = new TextRange(startupInstance.startupText_richTextBox.Document.ContentStart, startupInstance.startupText_richTextBox.Document.ContentEnd);
                    // The snapshot is refreshed only after ordinary lines, so it never includes a
                    // progress line.
                    textBeforeProgressLine = text.Text;
                });
            }

            return 0;
        }
    }
}
