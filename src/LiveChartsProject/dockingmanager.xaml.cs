using AvalonDock.Layout;
using LiveCharts;
using System.Windows;
using System.Windows.Controls;

namespace LiveChartsProject
{
    /// <summary>
    /// Interaction logic for dockingManager.xaml
    /// </summary>
    public partial class dockingManager : UserControl
    {
        public dockingManager()
        {
            InitializeComponent();
            globals.SET_dockingManager_instance(this);
        }

        /// <summary>
        /// Registers this instance with globals again so later lookups reach it, then forces a
        /// layout pass.
        /// </summary>
        public void SetDockingManagerReferenceAgain()
        {
            globals.SET_dockingManager_instance(this);
            this.UpdateLayout(); // not sure if this is needed - but a command I use in VS 
        }
    }
}
