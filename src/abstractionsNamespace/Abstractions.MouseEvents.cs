/*
 * Handles UI input for a control passed in as dynamic, branching on the inputs value. The pin
 * button flips between two states tracked by the rotation angle. Hovering grows or shrinks the
 * data row only while the angle is 0, which is the state with the splitter hidden.
 */
using System.Windows;
using System.Windows.Controls;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        internal static void mouseEvents(dynamic this_pointer, inputs input)
        {
            switch (input)
            {
                case inputs.pinButton_Click:
                    // Only angles 270 and 0 toggle; any other angle leaves the splitter and the
                    // angle unchanged.
                    if (this_pointer.pinRotationAngle.Angle == 270)
                    {
                        this_pointer.gridSplitter.IsEnabled = false;
                        this_pointer.gridSplitter.Visibility = Visibility.Collapsed;
                        this_pointer.pinRotationAngle.Angle = 0;
                    }
                    else if (this_pointer.pinRotationAngle.Angle == 0)
                    {
                        this_pointer.gridSplitter.IsEnabled = true;
                        this_pointer.gridSplitter.Visibility = Visibility.Visible;
                        this_pointer.pinRotationAngle.Angle = 270;
                    }
                    break;
                case inputs.gridToUpdate_MouseEnter:
                    // If reading the angle throws, the exception is swallowed and the row still
                    // resizes to 130.
                    try { if (this_pointer.pinRotationAngle.Angle != 0) break; } catch { }
                    this_pointer.dataRow.Height = new GridLength(130);
                    this_pointer.gridToUpdate.UpdateLayout();
                    break;
                case inputs.gridToUpdate_MouseLeave:
                    try { if (this_pointer.pinRotationAngle.Angle != 0) break; } catch { }
                    this_pointer.dataRow.Height = new GridLength(25);
                    this_pointer.gridToUpdate.UpdateLayout();
                    break;
                case inputs.cartesian_chart_lvc_MouseDoubleClick:
                    // The message box appears only after ScreenShot returns.
                    ScreenShot(this_pointer);
                    MessageBox.Show("Screenshot taken.", "Screenshot");
                    break;

            }
        }
    }
}
