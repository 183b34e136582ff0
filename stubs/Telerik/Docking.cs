// Stand-in for Telerik's WPF docking (not served): plain WPF tab and items controls with the members
// the studio calls; panes cannot be dragged, floated or pinned, and the layout is not saved.
#pragma warning disable CS0067 // the stand-in raises only the events it can tell
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    public enum DockPosition { Center, Left, Top, Right, Bottom }

    public enum DockState { DockedLeft, DockedBottom, DockedRight, DockedTop, FloatingDockable, FloatingOnly }

    public interface ISplitItem { }

    public class ActivePangeChangedEventArgs : RadRoutedEventArgs
    {
        public ActivePangeChangedEventArgs(RadPane oldPane, RadPane newPane)
        {
            OldPane = oldPane;
            NewPane = newPane;
        }

        public RadPane OldPane { get; }
        public RadPane NewPane { get; }
    }

    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(IEnumerable<RadPane> panes)
        {
            Panes = panes.ToList();
        }

        public IList<RadPane> Panes { get; }
    }
}

namespace Telerik.Windows.Controls
{
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(object), typeof(RadPane));

        public object Title
        {
            get => GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public bool CanUserClose { get; set; } = true;
        public bool CanUserPin { get; set; } = true;
        /// <summary>
        /// IsHidden, CanUserClose and CanUserPin are only stored here and change nothing, whereas
        /// the library hides the pane and shows or hides its close and pin buttons.
        /// </summary>
        public bool IsHidden { get; set; }
        public bool IsActive { get => IsSelected; set => IsSelected = value; }

        public void RemoveFromParent() => (Parent as ItemsControl ?? ItemsControl.ItemsControlFromItemContainer(this))?.Items.Remove(this);
    }

    public class RadDocumentPane : RadPane { }

    public class RadPaneGroup : TabControl, ISplitItem
    {
        public IEnumerable<RadPane> UnpinnedPanes => Items.OfType<RadPane>().Where(p => !p.IsVisible);

        /// <summary>
        /// The position is ignored and the pane always joins this group's tabs, whereas the library
        /// docks it beside the group at the given side.
        /// </summary>
        public void AddItem(RadPane pane, DockPosition position) => Items.Add(pane);
    }

    public class RadSplitContainer : ItemsControl, ISplitItem
    {
        public DockState InitialPosition { get; set; }
        public Orientation Orientation { get; set; }
    }

    public class RadDocking : ItemsControl
    {
        public object DocumentHost { get; set; }
        public bool HasDocumentHost { get; set; } = true;
        /// <summary>
        /// Setting ActivePane neither selects the pane nor raises ActivePaneChanged, and
        /// PreviewClose is never raised either, unlike the library.
        /// </summary>
        public RadPane ActivePane { get; set; }
        public IEnumerable<ISplitItem> SplitItems => Items.OfType<ISplitItem>().Prepend(DocumentHost as ISplitItem).Where(i => i != null);

        public event EventHandler<ActivePangeChangedEventArgs> ActivePaneChanged;
        public event EventHandler<StateChangeEventArgs> PreviewClose;

        public void SaveLayout(Stream destination, bool raiseEventsIfNoSerializationTag = false) { }

        public void LoadLayout(Stream source, bool raiseEventsIfNoSerializationTag = false) { }
    }
}
