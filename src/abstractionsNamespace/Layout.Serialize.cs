/*
 * Snapshots the Charts docking layout, each plot's grid row heights, splitter state and pin angle,
 * and the main window's size, position and auto-load toggle, then writes them into one XML file
 * under three container elements. The constructor fills plotLayouts and windowLayout and binds the
 * AvalonDock serializer, and SerializeLayout reads those fields, so it reflects the state at
 * construction except for the docking layout, which is read when it is serialized. Reading loads
 * the whole file, and Is_LoadLayoutOnStartUp_True deserializes only the window container to decide
 * whether to load at startup.
 */
using AvalonDock.Layout;
using AvalonDock.Layout.Serialization;
using LiveChartsProject;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using System.Xml.Serialization;

namespace abstractionsNamespace
{
    public partial class Abstractions : UserControl
    {
        public partial class Layout
        {
            public Layout()
            {

                // Both are created before the try, so a failed capture still leaves an empty list
                // and a default window object for SerializeLayout rather than nulls.
                plotLayouts = new List<Abstractions.Layout.Plots>();
                windowLayout = new Abstractions.Layout.Window_layoutClass();

                try
                {

                    // The serializer is bound to the Charts manager here but writes that manager's
                    // layout only when Serialize is called.
                    avalonDockLayout = new XmlLayoutSerializer(globals.dockingManager_instance.Charts);

                    // Members of each plot are resolved at runtime, so a plot missing
                    // gridToUpdate, gridSplitter or pinRotationAngle throws into the catch and
                    // keeps only the plots added before it.
                    foreach (dynamic plotInstance in Window1.plotInstanceList)

                    {

                        Abstractions.Layout.Plots plots_temp = new Abstractions.Layout.Plots();
                        int rowDefIndex = 0;

                        plots_temp.plotChart_Name = plotInstance.Name;

                        // Row heights are written as text with their unit ("Auto", "0.5*", "25"),
                        // so loading gives back the same rows.
                        while (rowDefIndex < plotInstance.gridToUpdate.RowDefinitions.Count)
                        {
                            plots_temp.rowDefinitions_height.Add(new GridLengthConverter().ConvertToInvariantString(plotInstance.gridToUpdate.RowDefinitions[rowDefIndex].Height));
                            rowDefIndex++;
                        }

                        plots_temp.gridSplitter_Visibility = plotInstance.gridSplitter.Visibility;
                        plots_temp.gridSplitter_IsEnabled = plotInstance.gridSplitter.IsEnabled;
                        plots_temp.pinRotationAngle = plotInstance.pinRotationAngle.Angle;



                        plotLayouts.Add(plots_temp);
                    }
                    // IsChecked is a nullable bool and .Value throws when it is null, which skips
                    // the window dimensions below and leaves them at their defaults.
                    windowLayout.loadOnStartup = globals.ribbon_instance.autoLoadLayoutToggle.IsChecked.Value;
                    // ActualHeight and ActualWidth give the rendered size, not the requested
                    // Height and Width.
                    windowLayout.WindowDimnentions.windowHeight = globals.Window1_instance.ActualHeight;
                    windowLayout.WindowDimnentions.windowWidth = globals.Window1_instance.ActualWidth;
                    windowLayout.WindowDimnentions.windowLeft = globals.Window1_instance.Left;
                    windowLayout.WindowDimnentions.windowTop = globals.Window1_instance.Top;

                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed, so the object may be only partly filled.
                    Abstractions.DEBUG_writeFile(e.ToString());
                    Console.WriteLine(e);
                }
            }

            public void SerializeLayout(string fileName)
            {
                try
                {
                    // creates a blank XML document
                    XmlDocument doc = new XmlDocument();

                    XmlElement root_xmlElement = doc.CreateElement(ContainerNames.root_container);
                    doc.AppendChild(root_xmlElement);

                    XmlElement avalonDockContainer = doc.CreateElement(ContainerNames.avalonDock_container);
                    XmlElement plotsContainer = doc.CreateElement(ContainerNames.plots_container);
                    XmlElement windowContainer = doc.CreateElement(ContainerNames.window_container);



                    // The declaration is omitted because each fragment becomes the InnerXml of an
                    // element, where an XML declaration would not be valid.
                    XmlWriterSettings writerSettings = new XmlWriterSettings
                    {
                        OmitXmlDeclaration = true,
                        Indent = true,
                        IndentChars = " ",
                        NewLineChars = "\n",
                    };

                    using (StringWriter stringWriter = new StringWriter())
                    {
                        // Disposing the XmlWriter flushes it, so the StringWriter holds the
                        // complete fragment only after this block ends.
                        using (XmlWriter xmlTextWriter = System.Xml.XmlWriter.Create(stringWriter, writerSettings))
                        {
                            avalonDockLayout.Serialize(xmlTextWriter);
                        }
                        var xml = stringWriter.ToString();
                        avalonDockContainer.InnerXml = xml;
                    }


                    // The list is serialized as one element wrapping a Plots element for each
                    // entry, in capture order.
                    XmlSerializer layoutSerializer_ChartInstances = new XmlSerializer(typeof(List<Plots>));

                    using (StringWriter stringWriter = new StringWriter())
                    {
                        using (XmlWriter xmlTextWriter = System.Xml.XmlWriter.Create(stringWriter, writerSettings))
                        {

                            layoutSerializer_ChartInstances.Serialize(xmlTextWriter, plotLayouts);
                        }
                        var xml = stringWriter.ToString();
                        plotsContainer.InnerXml = xml;
                    }

                    XmlSerializer layoutSerializer_WindowLayout = new XmlSerializer(typeof(Window_layoutClass));

                    using (StringWriter stringWriter = new StringWriter())
                    {
                        using (XmlWriter xmlTextWriter = System.Xml.XmlWriter.Create(stringWriter, writerSettings))
                        {

                            layoutSerializer_WindowLayout.Serialize(xmlTextWriter, windowLayout);
                        }
                        var xml = stringWriter.ToString();
                        windowContainer.InnerXml = xml;
                    }



                    // Append order fixes the order of the sections in the file, but
                    // Is_LoadLayoutOnStartUp_True finds the window section by tag name and does
                    // not depend on it.
                    root_xmlElement.AppendChild(avalonDockContainer);
                    root_xmlElement.AppendChild(plotsContainer);
                    root_xmlElement.AppendChild(windowContainer);

                    // Save overwrites an existing file, and a failure here is only logged, so the
                    // caller gets no signal.
                    doc.Save(fileName);
                }
                catch (Exception e)
                {
                    Abstractions.DEBUG_writeFile(e.ToString());
                    Console.WriteLine(e);
                }
            }//SerializeLayout()

            /// <summary>
            /// On a missing file the user sees a message box and on any other load error only a
            /// console line, and in both cases an empty document is returned.
            /// </summary>
            internal XmlDocument ParseXmlFile_EntireFile(string filePath)
            {
                XmlDocument doc = new XmlDocument();

                try
                {
                    doc.Load(filePath);
                }
                catch (FileNotFoundException ex)
                {
                    MessageBox.Show(ex.Message, "File Not Found", MessageBoxButton.OK, MessageBoxImage.Error);

                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }

                return doc;
            }

            internal Window_layoutClass ParseXmlDocument_WindowLayout(XmlElement windowXml)
            {


                // The container's inner XML is the single Window_layoutClass element written by
                // SerializeLayout.
                string windowLayout_Xml_string = windowXml.InnerXml;


                StringReader stringReader = new StringReader(windowLayout_Xml_string);

                XmlSerializer serializer2 = new XmlSerializer(typeof(Window_layoutClass));
                // Deserialize throws if that element does not match Window_layoutClass, and
                // nothing here catches it.
                Window_layoutClass window_layout_from_file = (Window_layoutClass)serializer2.Deserialize(stringReader);

                return window_layout_from_file;
            }

            /// <summary>
            /// There is no await, so this runs synchronously and completes before returning its
            /// Task.
            /// </summary>
            internal async Task<bool> Is_LoadLayoutOnStartUp_True(string filePath)
            {
                XmlDocument doc = ParseXmlFile_EntireFile(filePath);


                // The XmlNodeList indexer returns null when nothing matches, so an empty or
                // foreign document yields null here instead of throwing.
                XmlElement windowLayoutXmlElement = doc.GetElementsByTagName(ContainerNames.window_container)[0] as XmlElement;

                Window_layoutClass window_layout_deserialized = new Window_layoutClass();

                if (windowLayoutXmlElement != null)
                {
                    window_layout_deserialized = ParseXmlDocument_WindowLayout(windowLayoutXmlElement);
                }




                // When no window container was found, this is the loadOnStartup value of a freshly
                // constructed Window_layoutClass.
                return window_layout_deserialized.loadOnStartup;
            }
        } //layout class
    }
}
