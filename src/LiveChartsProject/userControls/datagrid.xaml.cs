using System.Windows.Controls;

namespace LiveChartsProject.userControls
{
    /// <summary>
    /// Interaction logic for datagrid.xaml
    /// </summary>
    public partial class dataGrid : UserControl
    {
        public dataGrid()
        {
            // Column order in the XAML matches the order RefreshDataGridHeaders assumes.
            InitializeComponent();
        }


    }
}
