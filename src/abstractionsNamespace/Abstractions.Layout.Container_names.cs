/*
 * Holds the layout data for the control: a set of fixed container name strings, a per-plot record
 * whose properties carry XML serialization attributes, and a window record with a load flag plus
 * size and position. Both record classes create their nested list or dimensions object in the
 * constructor, so callers can fill them without a null check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Windows;

namespace abstractionsNamespace
{
    public partial class Abstractions : System.Windows.Controls.UserControl
    {
        public partial class Layout
        {
            // Names used for Controls using AvalonDock
            public static class ContainerNames
            {
                /// <summary>
                /// Each string's value is the same as its field name.
                /// </summary>
                public static string root_container = "root_container";
                public static string avalonDock_container = "avalonDock_container";
                public static string plots_container = "plots_container";
                public static string window_container = "window_container";
            }

            //#######################################################################
            [System.Serializable]
            public class Plots
            {
                [XmlAttribute]
                public string plotChart_Name { get; set; }
                /// <summary>
                /// Each list entry is written as its own repeated XML element, and the heights are
                /// kept as strings rather than numbers.
                /// </summary>
                [XmlElement]
                public List<string> rowDefinitions_height { get; set; }
                [XmlAttribute]
                public Visibility gridSplitter_Visibility { get; set; }
                [XmlAttribute]
                public bool gridSplitter_IsEnabled { get; set; }
                [XmlAttribute]
                public Double pinRotationAngle { get; set; }

                /// <summary>
                /// Creating the list here means a newly constructed Plots has an empty list rather
                /// than null, so entries can be added straight away.
                /// </summary>
                public Plots()
                {
                    rowDefinitions_height = new List<string>();
                }
            }

            //#######################################################################
            public class Window_layoutClass
            {
                public bool loadOnStartup { get; set; }
                public class _windowDimnentions
                {
                    public Double windowWidth;
                    public Double windowHeight;
                    public Double windowLeft;
                    public Double windowTop;
                }

                public _windowDimnentions WindowDimnentions { get; set; }

                /// <summary>
                /// Creating the dimensions object here lets callers set width, height, left and top
                /// right after construction; all four start at zero.
                /// </summary>
                public Window_layoutClass()
                {
                    WindowDimnentions = new _windowDimnentions();
                }
            }
        }
    }
}
