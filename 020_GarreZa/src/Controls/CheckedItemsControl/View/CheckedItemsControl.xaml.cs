/*
 * Code-behind for a WPF control that shows CheckedTreeViewItemInfo entries as TreeViewItem nodes
 * held in the view model's Items. SetItems turns a flat list into group nodes with their members
 * plus ungrouped top-level nodes, and GetItems walks the nodes back into a flat list. The delayed
 * search box hides nodes whose names do not match. Search and GetItems read each node's info from
 * its Tag, so nodes are expected to come from SetItems. The highlight brushes are dependency
 * properties.
 */
using System.ComponentModel;
#region << Using >>
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Wpf.View;
using GarreZa.Controls.CheckedItemsControl.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
#endregion << Using >>
namespace GarreZa.Controls.CheckedItemsControl.View;

using System.Linq;
using Model;
using Helper;

public partial class CheckedItemsControl : UserControlBase, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged(string propertyName) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private readonly CheckedItemsControlViewModel _vm;
    public CheckedItemsControl()
    {
        InitializeComponent();
        _vm = Initialize<CheckedItemsControlViewModel>();
    }

    #region << Dependency Properties >>
    public static readonly DependencyProperty HighlightBackgroundProperty = DependencyProperty.Register(
        nameof(HighlightBackground),
        typeof(Brush),
        typeof(CheckedItemsControl),
        new PropertyMetadata(Brushes.Yellow));

    public Brush HighlightBackground
    {
        get => (Brush)GetValue(HighlightBackgroundProperty);

        set
        {
            // This setter runs only when the property is assigned from code, because XAML and
            // bindings call SetValue directly, so PropertyChanged is not raised in those cases.
            if (Equals(HighlightBackground, value)) return;

            SetValue(HighlightBackgroundProperty, value);

            OnPropertyChanged(nameof(HighlightBackground));
        }
    }

    public static readonly DependencyProperty HighlightForegroundProperty = DependencyProperty.Register(
        nameof(HighlightForeground),
        typeof(Brush),
        typeof(CheckedItemsControl),
        new PropertyMetadata(Brushes.White));

    public Brush HighlightForeground
    {
        get => (Brush)GetValue(HighlightForegroundProperty);

        set
        {
            if (Equals(HighlightForeground, value)) return;

            SetValue(HighlightForegroundProperty, value);

            OnPropertyChanged(nameof(HighlightForeground));
        }
    } 
    #endregion << Dependency Properties >>

    #region << Search >>
    #region Properties

    private string _searchText = string.Empty;

    [Notify]
    public string SearchText
    {
        get => _searchText;

        set
        {
            if (value == _searchText) return;

            _searchText = value;

            OnPropertyChanged(nameof(SearchText));
        }
    }

    #endregion Properties

    #region Event Handlers

    private void SearchTextBox_TextInputDelayElapsed(object sender, string e)
    {
        Search(e);
    }

    #endregion Event Handlers

    #region Methods

    /// <summary>
    /// Non-empty text filters each root recursively. Null or empty text makes every node visible
    /// and expanded again. Each root's bool result is discarded because visibility is already set
    /// on the nodes.
    /// </summary>
    private void Search(string searchText)
    {
        SearchText = searchText;
        if (!string.IsNullOrEmpty(searchText))
        {
            foreach (var item in _vm.Items)
            {
                _ = Search(item, searchText);
            }
        }
        else
        {
            foreach (var item in _vm.Items)
            {
                ResetItem(item);
            }
        }
    }

    /// <summary>
    /// Expands every node as well as showing it, so clearing the search leaves the whole tree open.
    /// </summary>
    private void ResetItem(TreeViewItem item)
    {
        item.Visibility = Visibility.Visible;
        item.IsExpanded = true;
        foreach (var child in item.Items.OfType<TreeViewItem>())
        {
            ResetItem(child);
        }
    }

    /// <summary>
    /// Case-insensitive substring match on the Name of the info in Tag. A node stays visible and
    /// expanded when it or any descendant matches. For example, "val" under a group "Inputs" with
    /// children "Valve" and "Pump" keeps "Inputs" and "Valve" and collapses "Pump".
    /// </summary>
    private bool Search(TreeViewItem treeNode, string searchText)
    {
        var searchTextToCheck = searchText.ToLower();

        var itemInfo = treeNode.Tag as CheckedTreeViewItemInfo;

        var nodeFound = itemInfo.Name.ToString().ToLower().Contains(searchTextToCheck);
        // Count rather than Any, so every child is searched and gets its visibility set; Any would
        // stop at the first match and leave later siblings unchanged.
        var childFound = treeNode.Items.OfType<TreeViewItem>().Count(item => Search(item, searchText)) > 0;

        treeNode.Visibility = nodeFound || childFound ? Visibility.Visible : Visibility.Collapsed;
        treeNode.IsExpanded = nodeFound || childFound;

        return nodeFound || childFound;
    }

    #endregion Methods 
    #endregion << Search >>

    #region << SetItems >>
    #region Methods

    /// <summary>
    /// Clears the roots, adds one node per Group entry with its members as children, then adds
    /// entries whose GroupId is Guid.Empty at top level, and finally sorts the roots by Name. An
    /// entry whose non-empty GroupId matches no group is not shown.
    /// </summary>
    public void SetItems(IEnumerable<CheckedTreeViewItemInfo> items)
    {
        _vm.Items.Clear();

        foreach (var item in items)
        {
            if (item.Type == CheckedItemType.Group)
            {
                var groupNode = CheckedItemsHelper.CreateNode(item);

                // items is enumerated again for each group, so the source must be re-enumerable.
                // The reference check keeps a group out of its own children.
                var children = items.Where(x => x.GroupId.Equals(item.GroupId) && x != item);

                foreach (var child in children)
                {
                    var childNode = CheckedItemsHelper.CreateNode(child);

                    groupNode.Items.Add(childNode);
                }

                _vm.Items.Add(groupNode);
            }
        }

        foreach (var item in items.Where(x => x.GroupId.Guid.Equals(System.Guid.Empty)))
        {
            var childNode = CheckedItemsHelper.CreateNode(item);

            _vm.Items.Add(childNode);
        }

        // Assigns a new sorted collection instead of sorting in place.
        _vm.Items = new System.Collections.ObjectModel.ObservableCollection<TreeViewItem>(_vm.Items.OrderBy(x => (x.Tag as CheckedTreeViewItemInfo).Name));
    }
    #endregion Methods 
    #endregion << SetItems >>

    #region << GetItems >>
    #region Methods

    /// <summary>
    /// Collects only nodes below the roots, in pre-order. For the tree SetItems builds, that yields
    /// group members but not the groups or the ungrouped top-level entries.
    /// </summary>
    internal IList<CheckedTreeViewItemInfo> GetItems()
    {
        return GetItems(null, new List<CheckedTreeViewItemInfo>());
    }

    /// <summary>
    /// A null item starts at the roots. Otherwise the method appends each child's info before
    /// recursing into that child, and it returns the same list it was given.
    /// </summary>
    public IList<CheckedTreeViewItemInfo> GetItems(TreeViewItem item, IList<CheckedTreeViewItemInfo> items)
    {
        if (item is null)
        {
            foreach (TreeViewItem child in _vm.Items)
            {
                _ = GetItems(child, items);
            }
        }
        else
        {
            foreach (TreeViewItem child in item.Items.OfType<TreeViewItem>())
            {
                items.Add(child.Tag as CheckedTreeViewItemInfo);
                _ = GetItems(child, items);
            }
        }

        return items;
    }
    #endregion Methods 
    #endregion << GetItems >>
}
