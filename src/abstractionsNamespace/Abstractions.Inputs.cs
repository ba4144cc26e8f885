using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Ribbon;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;

namespace abstractionsNamespace {
    /// <summary>
    /// Abstractions
    /// </summary>
    public partial class Abstractions : System.Windows.Controls.UserControl {
        
        internal enum inputs
        {
            pinButton_Click,
            gridToUpdate_MouseEnter,
            gridToUpdate_MouseLeave,
            cartesian_chart_lvc_MouseDoubleClick,
        }
    }
}
