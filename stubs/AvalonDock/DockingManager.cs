// Stand-in for the AvalonDock docking library: it shows each document pane as tabs (document
// Title as header, Content inside), keeps LayoutDocument.IsSelected and the selected tab in step
// both ways, and its XmlLayoutSerializer writes and reads which documents are selected.
// It does not float, drag or re-dock panes. Only the members the program uses.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml;
using System.Xml.Linq;
using AvalonDock.Layout;

namespace AvalonDock
{
    public class DockingManager : ContentControl
    {
        private LayoutRoot layout;

        public LayoutRoot Layout
        {
            get => layout;
            set
            {
                layout = value;
                // Content is built once, when Layout is set, so documents added to the layout
                // afterwards never appear here. AvalonDock updates its view when the layout model
                // changes.
                Content = value?.RootPanel == null ? null : Build(value.RootPanel);
            }
        }

        private static UIElement Build(object element)
        {
            if (element is LayoutDocumentPane pane)
            {
                var tabs = new TabControl();
                foreach (var document in pane.Children)
                {
                    var tab = new TabItem { Header = document.Title, Content = document.Content };
                    tab.SetBinding(TabItem.IsSelectedProperty,
                        new Binding(nameof(LayoutDocument.IsSelected)) { Source = document, Mode = BindingMode.TwoWay });
                    tabs.Items.Add(tab);
                }
                return tabs;
            }

            var group = (LayoutGroup)element;
            var grid = new Grid();
            for (int i = 0; i < group.Children.Count; i++)
            {
                var child = Build(group.Children[i]);
                if (group.Orientation == Orientation.Horizontal)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition());
                    Grid.SetColumn(child, i);
                }
                else
                {
                    grid.RowDefinitions.Add(new RowDefinition());
                    Grid.SetRow(child, i);
                }
                grid.Children.Add(child);
            }
            return grid;
        }
    }
}

namespace AvalonDock.Layout
{
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot
    {
        public LayoutPanel RootPanel { get; set; }

        internal IEnumerable<LayoutDocument> Documents() => Documents(RootPanel);

        private static IEnumerable<LayoutDocument> Documents(object element)
        {
            if (element is LayoutDocumentPane pane) return pane.Children;
            if (element is LayoutGroup group) return group.Children.SelectMany(Documents);
            return Enumerable.Empty<LayoutDocument>();
        }
    }

    /// <summary>A row or column of panes or groups.</summary>
    [ContentProperty(nameof(Children))]
    public abstract class LayoutGroup
    {
        public Orientation Orientation { get; set; }
        public List<object> Children { get; } = new List<object>();
    }

    public class LayoutPanel : LayoutGroup { }

    public class LayoutDocumentPaneGroup : LayoutGroup { }

    [ContentProperty(nameof(Children))]
    public class LayoutDocumentPane
    {
        public List<LayoutDocument> Children { get; } = new List<LayoutDocument>();
    }

    [ContentProperty(nameof(Content))]
    public class LayoutDocument : INotifyPropertyChanged
    {
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title { get; set; }
        public object Content { get; set; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }
    }
}

namespace AvalonDock.Layout.Serialization
{
    /// <summary>Writes each document's Title and IsSelected; reading the file back selects those
    /// documents again.</summary>
    public class XmlLayoutSerializer
    {
        private readonly DockingManager manager;

        public XmlLayoutSerializer(DockingManager manager)
        {
            this.manager = manager;
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement(nameof(LayoutRoot));
            foreach (var document in manager.Layout.Documents())
            {
                writer.WriteStartElement(nameof(LayoutDocument));
                writer.WriteAttributeString(nameof(LayoutDocument.Title), document.Title);
                writer.WriteAttributeString(nameof(LayoutDocument.IsSelected), XmlConvert.ToString(document.IsSelected));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        public void Deserialize(TextReader reader)
        {
            var saved = XDocument.Load(reader).Descendants(nameof(LayoutDocument))
                .Where(e => (bool?)e.Attribute(nameof(LayoutDocument.IsSelected)) == true)
                .Select(e => (string)e.Attribute(nameof(LayoutDocument.Title)))
                .ToList();
            foreach (var document in manager.Layout.Documents())
            {
                // Saved documents are matched by Title and only ever selected, never deselected.
                // AvalonDock's serializer writes and restores the whole layout tree and matches
                // content by ContentId.
                if (saved.Contains(document.Title)) document.IsSelected = true;
            }
        }
    }
}
