/*
 * User-control code-behind whose only work is building the control's XAML-defined content in its
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;


namespace LiveChartsProject.userControls
{
    /// <summary>
    /// Interaction logic for datagrid.xaml
    /// </summary>
    public partial class dataGrid : System.Windows.Controls.UserControl
    {
        public dataGrid()
        {
            InitializeComponent();
        }
    }
}
