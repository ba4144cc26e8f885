/*
 * Styles a chart control dark and sets it up to plot Y values on a base-10 log scale. The control
 * is passed in as a dynamic reference, so names like cartesian_chart_lvc, logYAxis and
 * dataGridChart are only looked up at run time. setDarkColorScheme builds a grey background brush
 * and a ten-color series palette, then applies them on the control's dispatcher.
 * initalizationExtrasLog gives the control a log-mapped series collection and links its data-grid
 * headers to the language manager.
 */
using LiveCharts;
using LiveCharts.Wpf;
using System;
using System.Windows;
using System.Windows.Media;
using LiveCharts.Events;

namespace abstractionsNamespace
{
    public partial class Abstractions : System.Windows.Controls.UserControl
    {
        internal static void setDarkColorScheme(dynamic thisPointer)
        {
            Color myColor = (Color)ColorConverter.ConvertFromString("#434343");
            SolidColorBrush brushColor = new SolidColorBrush(myColor);
            ColorsCollection darkColorScheme = new ColorsCollection
            {
                (Color)ColorConverter.ConvertFromString("#FFCDD2"),
                (Color)ColorConverter.ConvertFromString("#C5CAE9"),
                (Color)ColorConverter.ConvertFromString("#B2EBF2"),
                (Color)ColorConverter.ConvertFromString("#DCEDC8"),
                (Color)ColorConverter.ConvertFromString("#FFECB3"),
                (Color)ColorConverter.ConvertFromString("#F8BBD0"),
                (Color)ColorConverter.ConvertFromString("#D1C4E9"),
                (Color)ColorConverter.ConvertFromString("#B2DFDB"),
                (Color)ColorConverter.ConvertFromString("#FFCCBC"),
                (Color)ColorConverter.ConvertFromString("#C8E6C9")
            };

            // Invoke waits until the UI thread has applied the palette and background, so this can
            // be called from a worker thread.
            thisPointer.Dispatcher.Invoke(new Action(() =>
            {
                thisPointer.cartesian_chart_lvc.SeriesColors = darkColorScheme;
                thisPointer.cartesian_chart_lvc.Background = brushColor;
                double axisWidth = 0.1;
                // Each separator change has its own try, so a failure on logYAxis does not stop
                // the loop over AxisYCollection.
                try
                {
                    thisPointer.logYAxis.Separator.StrokeThickness = axisWidth;
                } catch (Exception ex) { ExceptionDetails(ex); }
                try
                {
                    foreach (var axis in thisPointer.AxisYCollection)
                        axis.Separator.StrokeThickness = axisWidth;
                }
                catch (Exception ex) { ExceptionDetails(ex); }
                return;
            }));

        }
        internal static void initalizationExtrasLog(dynamic thisPointer)
        {

            try
            {
                // Each point is drawn at log10 of its value: 1000 plots at 3 and 0.01 at -2. Zero
                // gives negative infinity and a negative value gives NaN.
                var logarithmicConfig = LiveCharts.Configurations.Mappers.Xy<float>()
                    .Y(pointY => Math.Log10(pointY));
                thisPointer.SeriesCollection = new SeriesCollection(logarithmicConfig);
                System.Windows.Controls.DataGrid grid = thisPointer.dataGridChart;
                grid.AutoGeneratingColumn += LiveChartsProject.LanguageManager.DataGridAutoGeneratingColumn;
                // Every language property change re-applies the grid's column headers.
                LiveChartsProject.LanguageManager.Instance.PropertyChanged += (s, e) => LiveChartsProject.LanguageManager.RefreshDataGridHeaders(grid);
                // Setting the control as its own DataContext lets bindings reach its properties,
                // such as SeriesCollection.
                thisPointer.DataContext = thisPointer;
            }
            catch (Exception ex)
            {
                string exception = "try/catch at Abstractions.cs initalizationExtrasLog()";
                exception += ExceptionDetails(ex);
                DEBUG_writeFile(exception);
            }
        }
    }
}
