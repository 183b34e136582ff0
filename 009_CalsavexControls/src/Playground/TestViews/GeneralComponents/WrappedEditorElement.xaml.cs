/*
 * Wraps any FrameworkElement in a user control so it can be placed as a drag-and-drop editor item.
 * The public constructor takes its size from the content and creates a new id. The internal
 * constructor, reached through Create, takes an explicit id and size. Copy clones the hosted
 * content by saving it with XamlWriter and parsing the result back, then wraps the clone under a
 * new id at the current Width and Height. ToDefaultSize resizes this instance in place and returns
 * it.
 */
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Controls.Wpf.Controls.DragAndDrop;
using Calsavex.Controls.Wpf.Controls.DragNDropEditor;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Calsavex.Controls.Playground.TestViews.GeneralComponents
{
    public partial class WrappedEditorElement : UserControl, IDragNDropEditorItem
    {
        public const double DefaultWidth = 60;
        public const double DefaultHeight = 30;

        public DragNDropEditorItemId Id { get; }
        /// <summary>
        /// Every instance gets the same fixed type GUID, so all wrappers share one item type while
        /// each has its own Id.
        /// </summary>
        public DragNDropEditorItemTypeId ItemType { get; } = new DragNDropEditorItemTypeId(Guid.Parse("abf6847a-5b29-434a-92e5-e1b0559538a1"));

        public double ScaleFactor { get; }
        public double OriginalWidth { get; }
        public double OriginalHeight { get; }

        public WrappedEditorElement(FrameworkElement content)
        {
            InitializeComponent();

            Id = new DragNDropEditorItemId(Guid.NewGuid());
            ScaleFactor = 1;
            // An unset WPF Width or Height is NaN, so content without an explicit size leaves both
            // the original and current size NaN, which means auto-sized.
            OriginalWidth = content.Width;
            OriginalHeight = content.Height;

            Width = content.Width;
            Height = content.Height;

            // Removes whatever the XAML put in the grid so the content is its only child; Copy
            // relies on finding it at index 0.
            GridRoot.Children.Clear();
            GridRoot.Children.Add(content);
        }

        internal WrappedEditorElement(DragNDropEditorItemId id, FrameworkElement content, double width, double height)
        {
            InitializeComponent();

            Id = id;
            ScaleFactor = 1;
            OriginalWidth = width;
            OriginalHeight = height;

            Width = width;
            Height = height;

            GridRoot.Children.Clear();
            GridRoot.Children.Add(content);
        }

        public static WrappedEditorElement Create(DragNDropEditorItemId id, FrameworkElement content, double width, double height)
        {
            return new WrappedEditorElement(id, content, width, height);
        }

        public IDragNDropEditorItem Copy()
        {
            var originalContent = GridRoot.Children[0] as FrameworkElement;
            // Serializing and reparsing builds a separate element tree, which is needed because a
            // WPF element can have only one parent.
            var contentCopy = (FrameworkElement)XamlReader.Parse(XamlWriter.Save(originalContent!));
            return Create(new DragNDropEditorItemId(Guid.NewGuid()), contentCopy, Width, Height);
        }

        public IDragNDropEditorItem ToDefaultSize()
        {
            // Only the current size changes; OriginalWidth and OriginalHeight keep their
            // constructor values.
            Width = DefaultWidth;
            Height = DefaultHeight;

            return this;
        }

        #region IDragNDropEditorItem Implementation

        public FrameworkElement Element
        {
            get { return this; }
        }

        double IDragNDropEditorItem.Width
        {
            get { return Width; }
        }

        double IDragNDropEditorItem.Height
        {
            get { return Height; }
        }

        #endregion IDragNDropEditorItem Implementation
    }
}
