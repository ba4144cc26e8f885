/*
 * Renders a chart host's grid, data grid and chart into one bitmap, together with the progress bar
 * and three status bar parts, stacks them on a white background and saves the result as a PNG in
 * the current directory. The host is reached only through a dynamic reference, so its members are
 * resolved at run time. The chart grid and data row are enlarged before rendering so that one
 * 20-pixel row per variable fits, then reset to their base sizes before the file is written.
 */
using LiveChartsProject;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        private sealed partial class ChartCaptureScope
        {
            /// <summary>
            /// Host control whose cartesian_chart_lvc, gridToUpdate, dataRow, dataGridChart and
            /// Name members are accessed late-bound.
            /// </summary>
            private readonly dynamic this_Pointer;
            /// <summary>
            /// Only the value 2 is checked; it selects the file name without a step or sweep
            /// counter.
            /// </summary>
            private readonly int special;

            internal ChartCaptureScope(dynamic this_Pointer, int special)
            {
                this.this_Pointer = this_Pointer;
                this.special = special;
            }

            internal void CaptureAndSave()
            {
                // RenderTargetBitmap rejects a zero pixel height, so the capture stops here; the
                // cast truncates, so a height below 1 also counts as zero.
                if ((int)this_Pointer.cartesian_chart_lvc.ActualHeight == 0)
                {
                    // Only the first occurrence shows a message box, because the counter is raised
                    // afterwards.
                    if (warningMessageCounter == 0)
                    {
                        string message = this_Pointer.cartesian_chart_lvc.DataContext.ToString() + " has an ActualHeight of " + this_Pointer.cartesian_chart_lvc.ActualHeight.ToString() + ", subsequent errors of type will not be shown.";
                        MessageBox.Show(message, "Error with LiveCharts library", MessageBoxButton.OK, MessageBoxImage.Hand);
                        warningMessageCounter++;
                    }
                    return;
                }

                // Example: ActualHeight 400 with 3 variables gives 400 + 25 + 60 = 485 pixels.
                int chartHeight = (int)this_Pointer.cartesian_chart_lvc.ActualHeight + 25 + 20 * globals.dataStore.NumberOfVariables;
                int widthX = (int)this_Pointer.cartesian_chart_lvc.ActualWidth;

                this_Pointer.gridToUpdate.Height = chartHeight;
                this_Pointer.dataRow.Height = new GridLength(25 + 20 * globals.dataStore.NumberOfVariables);
                // Layout must be refreshed after the height changes, or the renders below would
                // use the old sizes.
                this_Pointer.dataGridChart.UpdateLayout();
                this_Pointer.dataGridChart.ApplyTemplate();
                this_Pointer.cartesian_chart_lvc.UpdateLayout();
                this_Pointer.cartesian_chart_lvc.ApplyTemplate();

                RenderTargetBitmap chartBitmap = new RenderTargetBitmap(widthX, chartHeight, 96d, 96d, PixelFormats.Pbgra32);
                chartBitmap.Render(this_Pointer.gridToUpdate);
                chartBitmap.Render(this_Pointer.dataGridChart);
                chartBitmap.Render(this_Pointer.cartesian_chart_lvc);
                BitmapFrame chartFrame = BitmapFrame.Create(chartBitmap);

                // This height is shared by the title, working-directory and time bitmaps.
                int statusHeight = (int)globals.statusBarInstance.statusBar_workDir.ActualHeight - 2;

                RenderTargetBitmap titleBitmap = new RenderTargetBitmap(widthX, statusHeight, 96d, 96d, PixelFormats.Pbgra32);
                titleBitmap.Render(globals.statusBarInstance.statusBar_title);
                BitmapFrame titleFrame = BitmapFrame.Create(titleBitmap);

                // Unlike the others, this bitmap takes the full status bar width.
                RenderTargetBitmap workDirBitmap = new RenderTargetBitmap((int)globals.statusBarInstance.statusBar_Main.ActualWidth, statusHeight, 96d, 96d, PixelFormats.Pbgra32);
                workDirBitmap.Render(globals.statusBarInstance.statusBar_workDir);
                BitmapFrame workDirFrame = BitmapFrame.Create(workDirBitmap);

                RenderTargetBitmap timeBitmap = new RenderTargetBitmap(widthX, statusHeight, 96d, 96d, PixelFormats.Pbgra32);
                timeBitmap.Render(globals.statusBarInstance.statusBar_time);
                BitmapFrame timeFrame = BitmapFrame.Create(timeBitmap);

                // Runs synchronously on the progress bar's dispatcher, so the paused suffix is
                // removed and the width matches the chart before the bitmap below is rendered.
                globals.progressBarInstance.Dispatcher.Invoke(new Action(() =>
                {
                    string progressText = globals.progressBarInstance.progress1Text.Text;
                    progressText = progressText.Replace(" - PAUSED", "");
                    globals.progressBarInstance.progress1Text.Text = progressText;
                    globals.progressBarInstance.Width = widthX;
                    globals.progressBarInstance.UpdateLayout();
                    globals.progressBarInstance.ApplyTemplate();
                }));

                RenderTargetBitmap progressBitmap = new RenderTargetBitmap(widthX, (int)globals.progressBarInstance.ActualHeight, 96d, 96d, PixelFormats.Pbgra32);
                progressBitmap.Render(globals.progressBarInstance.progressBar1);
                progressBitmap.Render(globals.progressBarInstance.progress1Text);
                BitmapFrame progressFrame = BitmapFrame.Create(progressBitmap);

                globals.progressBarInstance.Dispatcher.Invoke(new Action(() =>
                {
                    // NaN returns the progress bar to automatic width after capture.
                    globals.progressBarInstance.Width = double.NaN;
                }));

                int top = 0;
                int left = 0;
                DrawingVisual visual = new DrawingVisual();
                using (DrawingContext context = visual.RenderOpen())
                {
                    // The background is taken as twice the chart height; the final bitmap is only
                    // `top` pixels tall, so anything below that is cropped.
                    context.DrawRectangle(Brushes.White, null, new Rect(0d, 0d, widthX, 2 * chartHeight));
                    context.DrawImage(chartFrame, new Rect(0d, top, widthX, chartHeight));
                    top += chartHeight;
                    context.DrawImage(progressFrame, new Rect(0d, top, widthX, (int)globals.progressBarInstance.ActualHeight));
                    top += (int)globals.progressBarInstance.ActualHeight;
                    context.DrawImage(titleFrame, new Rect(0d, top, widthX, statusHeight));
                    top += statusHeight;
                    // The time image is shifted left by the title width plus 12 pixels, e.g. a
                    // title 100 wide puts it at x = -112.
                    context.DrawImage(timeFrame, new Rect(left - 12 - (int)globals.statusBarInstance.statusBar_title.ActualWidth, top, widthX, statusHeight));
                    top += statusHeight;
                    left += -12 - (int)globals.statusBarInstance.statusBar_title.ActualWidth;
                    // Shifted further left by the time field's width, from the offset accumulated
                    // in `left`.
                    context.DrawImage(workDirFrame, new Rect(left - (int)globals.statusBarInstance.statusBar_time.ActualWidth, top, (int)globals.statusBarInstance.statusBar_Main.ActualWidth, statusHeight));
                    top += statusHeight;
                }

                // `top` now equals the chart height + progress height + 3 × status height, e.g.
                // 485 + 20 + 60 = 565.
                RenderTargetBitmap combinedBitmap = new RenderTargetBitmap(widthX, top, 96d, 96d, PixelFormats.Pbgra32);
                combinedBitmap.Render(visual);
                PngBitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(combinedBitmap));

                string fileName = "";
                // When steady_or_transient is false, the name carries the step counter; when true,
                // it carries the sweep counter.
                if (!globals.dataStore.steady_or_transient)
                {
                    fileName = "convergence-" + this_Pointer.Name + "-step" + globals.dataStore.istep.ToString() + ".png";
                }
                if (globals.dataStore.steady_or_transient)
                {
                    fileName = "convergence-" + this_Pointer.Name + "-sweep" + globals.dataStore.isweep.ToString() + ".png";
                }
                // Either condition overrides the counter name; `|` evaluates endReached() even
                // when special is 2.
                if (globals.endReached() | special == 2)
                {
                    fileName = "convergence-" + this_Pointer.Name + ".png";
                }

                // Sizes are restored before the file is created, so the layout is reset even if
                // writing fails.
                this_Pointer.dataRow.Height = new GridLength(25d);
                this_Pointer.cartesian_chart_lvc.Height = double.NaN;
                this_Pointer.gridToUpdate.Height = double.NaN;

                // A relative name resolves against the current directory, and File.Create
                // overwrites any existing file.
                using (Stream stream = File.Create(fileName))
                {
                    encoder.Save(stream);
                }
            }
        }
    }
}
