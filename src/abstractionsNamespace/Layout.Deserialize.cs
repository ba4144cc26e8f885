using System;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using LiveCharts;
using LiveCharts.Wpf;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Xml;
using WF = System.Windows.Forms;
using System.Xml.Serialization;
using AvalonDock;
using System.Threading.Tasks;
using System.ComponentModel.Design;
using LiveChartsProject;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        public partial class Layout{

            // NOTE: Windows Forms are also used here!

            /// <summary>
            /// Load avalondock layout and plot layout. Called when ribbon button is selected
            /// </summary>   
            public async Task DeserializeLayout(string filePath)
            {

                

            try
            {
                    XmlDocument layoutXml = ParseXmlFile_EntireFile(filePath);

                    // NOTE: Plot and window layout needs to be set before avalon dock windows are created in CreateNewDocument()
                    // Thus, window and plots will flash before windows layout is loaded.
                    // Also, the avalondocklayout document does not work if it's loaded before Window1.Window1_Loaded() is called



                    // Catch AvalonDock layout and pane layout


                    XmlElement? avalonDockXml = layoutXml.GetElementsByTagName(ContainerNames.avalonDock_container)[0] as XmlElement;
                    // GetElementsByTagName(...)[0] gives null when the tag is absent, so each of
                    // the three sections is optional and is skipped when missing.
                    if (avalonDockXml != null)
                    {   
                        string avalonDockContainerString = avalonDockXml.InnerXml;

                       
                        StringReader avalonDockXmlReader = new StringReader(avalonDockContainerString);

                        // The AvalonDock layout is deserialized on the main window's dispatcher
                        // thread, and the method waits for it to finish before the plot layouts
                        // are read.
                        await globals.Window1_instance.Dispatcher.InvokeAsync(() => {
                            // the stream to read CAN be null at the start, so add the following warning disable and restore:
                            #pragma warning disable CS8604
                            avalonDockLayout.Deserialize(avalonDockXmlReader);
                            #pragma warning restore CS8604

                        });
                    }


                    // Catch plotLayout list
                    XmlElement? plotXml = layoutXml.GetElementsByTagName(ContainerNames.plots_container)[0] as XmlElement;
                    if (plotXml != null)
                    {
                        string plotString = plotXml.InnerXml;

                        StringReader plotReader = new StringReader(plotString);
                        XmlSerializer serializer1 = new XmlSerializer(typeof(List<Plots>));
                        // The plots container must hold a serialized List<Plots>. Any other
                        // content throws, and the exception is caught below.
                        List<Plots> _plots = (List<Plots>)serializer1.Deserialize(plotReader);

                        foreach (Plots layout in _plots)
                        {
                            /// iterate through plot instances in plot layout list until you find the corresponding plotInstance. Then set the plot size
                            dynamic plotInstance = Window1.plotInstanceList.FirstOrDefault(p => p.Name == layout.plotChart_Name);

                            // Only rows present in both the grid and the saved list are set. Extra
                            // saved heights are ignored, and grid rows without a saved height keep
                            // their current height.
                            if (plotInstance != null)
                            {
                                // Note: indexing a list that doesn't exist results in an error
                                for (int i = 0; i < plotInstance.gridToUpdate.RowDefinitions.Count && i < layout.rowDefinitions_height.Count; ++i)
                                {
                                    // The saved text carries the unit, so star, Auto and pixel
                                    // rows come back as they were.
                                    plotInstance.gridToUpdate.RowDefinitions[i].Height = (GridLength)new GridLengthConverter().ConvertFromInvariantString(layout.rowDefinitions_height[i]);
                                }

                                plotInstance.gridSplitter.Visibility = layout.gridSplitter_Visibility;
                                plotInstance.gridSplitter.IsEnabled = layout.gridSplitter_IsEnabled;
                                plotInstance.pinRotationAngle.Angle = layout.pinRotationAngle;

                            }
                            else
                            {
                                // A saved plot with no matching open plot is skipped; later plots
                                // and the window size and position are still restored.
                                continue;
                            }

                        }

                    }


                    // Window layout catch
                    XmlElement? windowXml = layoutXml.GetElementsByTagName(ContainerNames.window_container)[0] as XmlElement;
                    if (windowXml != null)
                    {

                        Window_layoutClass window_layoutClass = ParseXmlDocument_WindowLayout(windowXml);
                        // The auto-load toggle is restored from the file before the window bounds
                        // are applied.
                        globals.ribbon_instance.autoLoadLayoutToggle.IsChecked = window_layoutClass.loadOnStartup;

                        // Loading layout check
                        // When the vm deck manager or another computer that has a larger screen is used, it will result in the window being
                        // re-positioned and re-sized to be off the screen. The following addresses this fine.

                        System.Drawing.Rectangle screenSize = new System.Drawing.Rectangle();
                        foreach (WF.Screen display in WF.Screen.AllScreens)
                        {
                            // The union starts from an empty rectangle at 0,0, so the origin is
                            // always included. Two 1920x1080 screens side by side give a 3840x1080
                            // area, within which the saved window must lie.
                            screenSize = System.Drawing.Rectangle.Union(screenSize, display.Bounds);
                        }

                        int screenWidth = screenSize.Width;
                        int screenHeight = screenSize.Height;

                        // setting height
                        if(window_layoutClass.WindowDimnentions.windowHeight >= screenHeight
                            || window_layoutClass.WindowDimnentions.windowTop < screenSize.Top || window_layoutClass.WindowDimnentions.windowTop >= screenSize.Bottom)
                        {
                            // A saved height that is at least the combined screen height, or a
                            // saved Top that puts the title bar off the screens, falls back to 600
                            // with Top 30.
                            globals.Window1_instance.Height = 600;
                            globals.Window1_instance.Top = 30;
                        }
                        else
                        {
                            globals.Window1_instance.Height = window_layoutClass.WindowDimnentions.windowHeight;
                            globals.Window1_instance.Top = window_layoutClass.WindowDimnentions.windowTop;
                        }

                        // setting width
                        if(window_layoutClass.WindowDimnentions.windowWidth >= screenWidth
                            || window_layoutClass.WindowDimnentions.windowLeft + window_layoutClass.WindowDimnentions.windowWidth <= screenSize.Left || window_layoutClass.WindowDimnentions.windowLeft >= screenSize.Right)
                        {
                            // Same fallback for width: 800 wide with Left 30 when the saved width
                            // is at least the combined screen width, or the window lies wholly
                            // left or right of the screens.
                            globals.Window1_instance.Width = 800;
                            globals.Window1_instance.Left = 30;
                        }
                        else
                        {
                            globals.Window1_instance.Width = window_layoutClass.WindowDimnentions.windowWidth;
                            globals.Window1_instance.Left = window_layoutClass.WindowDimnentions.windowLeft;
                        }


                    }


                }
                catch (Exception e)
            {
                    // Any failure is logged and swallowed. Sections applied before the failure
                    // stay in effect, so the workspace can be left partly restored.
                    DEBUG_writeFile(e.ToString());
                    Console.WriteLine(e);
            }



        }
        }
    }
}
