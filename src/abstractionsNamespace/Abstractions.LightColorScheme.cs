using System;
using LiveCharts;
using LiveCharts.Wpf;
using LiveCharts.Configurations;
using LiveCharts.Definitions.Series;
using LiveCharts.Events;
using System.Runtime.CompilerServices;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace abstractionsNamespace
{
    public partial class Abstractions: UserControl
    {
        /// <summary>
        /// Applies the light theme to a chart control passed as dynamic, so members such as
        /// cartesian_chart_lvc, logYAxis and AxisYCollection are resolved only at run time; a
        /// missing member throws there.
        /// </summary>
        internal static void setLightColorScheme(dynamic thisPointer)
        {
            // define LightColorScheme
            ColorsCollection lightColorScheme = new ColorsCollection();
            // Eleven colours in fixed order; the order here is the order series take their colours
            // from SeriesColors.
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#2195f2"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#f34336"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#fec007"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#607d8a"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#00bbd3"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#e81e63"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#fe5722"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#3f51b4"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#ccdb39"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#009587"));
            lightColorScheme.Add((Color)ColorConverter.ConvertFromString("#4cae50"));

            // select the desired color scheme
            thisPointer.Dispatcher.Invoke((Action)delegate ()
            {
                // Update LightColorScheme
                thisPointer.cartesian_chart_lvc.SeriesColors = lightColorScheme;
                // Chart properties are set inside Dispatcher.Invoke because WPF elements may only
                // be changed on their owning thread; the call blocks until this delegate finishes.
                thisPointer.cartesian_chart_lvc.Background = Brushes.White;

                // Other UI settings
                // there is one UI setting, though: thinner cartesian axis lines
                Double StrokeThickness = 1;
                // Each axis step has its own try, so a failure on logYAxis is reported and the
                // loop over AxisYCollection still runs.
                try { thisPointer.logYAxis.Separator.StrokeThickness = StrokeThickness; }
                catch (Exception e) { ExceptionDetails(e); }
                // A failure on one axis reports the error and skips every axis after it in the
                // collection.
                try { foreach (var axis in thisPointer.AxisYCollection) { axis.Separator.StrokeThickness = StrokeThickness; } }
                catch (Exception e) { ExceptionDetails(e); }

            });
            return;

        }
    }

}
