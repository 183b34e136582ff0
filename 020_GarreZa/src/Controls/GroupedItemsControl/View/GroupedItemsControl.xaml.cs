/*
 * A WPF user control that shows a tree of grouped items and turns context-menu clicks, keyboard
 * shortcuts, button clicks and selection changes into events for its host. The host passes
 * `TreeViewItem` nodes to `SetItems`, which drops empty groups, swaps them into the view model
 * between `SaveTreeViewState` and `RestoreTreeViewState`, attaches per-node context menus in edit
 * mode and reselects the node whose instance id was last selected. Copy actions store their items
 * in the view model so that a later paste can read them back. Search hides and collapses nodes
 * that neither match nor contain a match, and clearing the text calls `RestoreTreeViewState`
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GarreZa.Controls.GroupedItemsControl.Helper;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Controls.GroupedItemsControl.ViewModel;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Pages.SolutionExplorer.View;
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Controls.Wpf.Controls;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.Services;
using Calsavex.Wpf.View;
namespace GarreZa.Controls.GroupedItemsControl.View
{
        public partial class GroupedItemsControl : UserControlBase, INotifyPropertyChanged
        {
                public event PropertyChangedEventHandler? PropertyChanged;

                /// <summary>
                /// Holds the text of the last search. It is set before filtering, including when
                /// the text is empty.
                /// </summary>
                [Notify]
                public string SearchText { get; set; }

                /// <summary>
                /// Taken from the config and compared with `GetDepth`, where a root node has depth
                /// 0. In `OnlyGroups` mode a group at depth `_maxDepth` or deeper gets no Add menu
                /// entry and disables the add button. With a value of 0 or less the button check is
                /// skipped, but no group's menu offers Add.
                /// </summary>
                private int _maxDepth;
                private readonly GroupedItemsControlConfig _config;
                private readonly GroupedItemsControlViewModel _vm;
                /// <summary>
                /// Decides whether empty groups are filtered out and which context-menu branch
                /// groups get.
                /// </summary>
                private GroupedItemsType _groupedItemsType;
                /// <summary>
                /// Instance id of the most recently selected node, kept across `SetItems` calls so
                /// `ApplySelection` can find the same node in the new items. It is reset to a new
                /// value when the selection becomes empty.
                /// </summary>
                private TreeViewItemInstanceId _selectedItemInstanceId;

                /// <summary>
                /// Raised with `Nothing` when the selection is cleared or when there is no item
                /// left to select.
                /// </summary>
                internal event EventHandler<Maybe<GroupedTreeViewItemInfo>> SelectionChanged;

                /// <summary>
                /// Carries the target node's info, or `Nothing` when the add comes from `Add_Click`
                /// or from the add button without exactly one selected node.
                /// </summary>
                internal event EventHandler<Maybe<GroupedTreeViewItemInfo>> AddNewItemClicked;

                internal event EventHandler<GroupedTreeViewItemInfo> ItemRenamed;

                internal event EventHandler<List<GroupedTreeViewItemInfo>> ItemsDeleted;

                internal event EventHandler<List<GroupedTreeViewItemInfo>> ItemsCopied;

                /// <summary>
                /// The target is a group's info, or a newly constructed `GroupedTreeViewItemInfo`
                /// when there is no group target.
                /// </summary>
                internal event EventHandler<(GroupedTreeViewItemInfo target, List<GroupedTreeViewItemInfo> copiedItems)> ItemsPasted;

                internal GroupedItemsControl(GroupedItemsControlConfig config)
                {
                        InitializeComponent();

                        // The view model comes from the base class's `Initialize` with the
                        // configured mode. It must exist before any handler below runs, since all
                        // of them use `_vm`.
                        _vm = Initialize<GroupedItemsControlViewModel, GroupedItemsMode>(config.Mode);

                        KeyCombinationDetected
                                .Subscribe(info => RegisteredKeyCombinationDetected(info));

                        TreeView.SelectedItemsChanged += OnTreeViewSelectedItemsChanged;
                        _groupedItemsType = config.Type;
                        _maxDepth = config.MaxDepth;
                        _config = config;

                        if (!_config.PasteEnabled)
                        {
                                PasteMenuItem.Visibility = Visibility.Collapsed;
                        }
                }

                /// <summary>
                /// Steps run in this order: filtering, then `SaveTreeViewState` while the old items
                /// are still in place, then replacing the collection, then `RestoreTreeViewState`
                /// on the new items. Selection is applied last, so it acts on the final tree.
                /// </summary>
                internal void SetItems(IEnumerable<TreeViewItem> items)
                {
                        var nonEmptyItems = FilterEmptyGroups(items);
                        _vm.SaveTreeViewState();
                        _vm.Items.Clear();
                        _vm.Items = new(nonEmptyItems);

                        // Context menus are attached only in edit mode. Right-clicks outside edit
                        // mode still build them through `TreeView_PreviewMouseRightButtonDown`.
                        if (_vm.IsEditMode)
                        {
                                SetContextMenu();
                        }

                        _vm.RestoreTreeViewState();
                        ApplySelection();
                        Keyboard.Focus(this);
                }

                /// <summary>
                /// Returns a new list and changes the `Items` of kept groups in place. A group is
                /// kept only if at least one descendant survives filtering. For example, a group A
                /// holding an empty group B and an item c keeps only c, while a group holding only
                /// empty groups is dropped.
                /// </summary>
                private List<TreeViewItem> FilterEmptyGroups(IEnumerable<TreeViewItem> items)
                {
                        var list = new List<TreeViewItem>();

                        // When the tree holds only groups, empty groups are valid content, so
                        // nothing is removed.
                        if (_groupedItemsType.Equals(GroupedItemsType.OnlyGroups))
                        {
                                return items.ToList();
                        }

                        foreach (var item in items)
                        {
                                var tag = item.Tag as GroupedTreeViewItemInfo;
                                if (tag is not null)
                                {
                                        if (tag.Type.Equals(GroupedItemType.Group))
                                        {
                                                var subItems = FilterEmptyGroups(item.Items.OfType<TreeViewItem>());
                                                if (!subItems.Any())
                                                {
                                                        continue;
                                                }

                                                // The surviving children are already copied into the
                                                // `subItems` list, so clearing `Items` here does not
                                                // lose them before they are added back.
                                                item.Items.Clear();
                                                foreach (var subItem in subItems)
                                                {
                                                        item.Items.Add(subItem);
                                                }

                                                list.Add(item);
                                                continue;
                                        }
                                }

                                // Nodes whose `Tag` is not a `GroupedTreeViewItemInfo`, and all
                                // non-group nodes, are kept as they are.
                                list.Add(item);
                        }

                        return list;
                }

                /// <summary>
                /// Tries the node with the stored instance id first, then falls back to the first
                /// root node. Only an empty tree produces a `SelectionChanged` with `Nothing` from
                /// here.
                /// </summary>
                private void ApplySelection()
                {
                        var foundItem = GroupedItemsHelper.Find(_selectedItemInstanceId, _vm.Items);

                        if (foundItem.HasValue)
                        {
                                foundItem.Value.IsSelected = true;
                                return;
                        }

                        if (_vm.Items.Any())
                        {
                                _vm.Items.FirstOrDefault()!.IsSelected = true;
                                return;
                        }

                        SelectionChanged?.Invoke(this, Maybe.Nothing<GroupedTreeViewItemInfo>());
                }

                private void SetContextMenu()
                {
                        foreach (var child in _vm.Items)
                        {
                                SetContextMenu(child);
                        }
                }

                /// <summary>
                /// Recurses through the whole subtree. The `foreach` casts every child to
                /// `TreeViewItem`, so all children must be tree items.
                /// </summary>
                private void SetContextMenu(TreeViewItem treeViewItem)
                {
                        treeViewItem.ContextMenu = CreateContextMenu(treeViewItem, treeViewItem.Tag as GroupedTreeViewItemInfo);
                        foreach (TreeViewItem child in treeViewItem.Items)
                        {
                                SetContextMenu(child);
                        }
                }

                /// <summary>
                /// Groups in `OnlyGroups` mode get Rename and Delete, plus Add while under the
                /// depth limit. For example, with `_maxDepth` 2 a group at depth 1 gets Add, Rename
                /// and Delete, but a group at depth 2 gets only Rename and Delete. Groups in other
                /// modes get only Add and Paste, each enabled by the config. Non-group items get
                /// Rename, Copy and Delete, each enabled by the config.
                /// </summary>
                private ContextMenu CreateContextMenu(TreeViewItem node, GroupedTreeViewItemInfo tviInfo)
                {
                        GroupedContextMenuBuilder builder = GroupedContextMenuBuilder.New();

                        if (tviInfo.Type.Equals(GroupedItemType.Group))
                        {
                                switch (_groupedItemsType)
                                {
                                        case GroupedItemsType.OnlyGroups:
                                                var depth = GetDepth(node);
                                                if (depth < _maxDepth)
                                                {
                                                        builder.IncludeAdd()
                                                                .IncludeRename()
                                                                .IncludeDelete();
                                                }
                                                else
                                                {
                                                        builder
                                                                .IncludeRename()
                                                                .IncludeDelete();
                                                }

                                                break;
                                        default:
                                                if (_config.AddEnabled)
                                                {
                                                        builder.IncludeAdd();
                                                }

                                                if (_config.PasteEnabled)
                                                {
                                                        builder.IncludePaste();
                                                }

                                                break;
                                }
                        }
                        else
                        {
                                // Items whose own config turns off the context menu get an empty
                                // menu instead of one built from the control's config.
                                if (!tviInfo.Config.HasContextMenu)
                                {
                                        return ContextMenuBuilder.Empty();
                                }

                                // The selection is read when the menu is built. Rename is offered
                                // only for a single selection, because a rename applies to one
                                // item.
                                var selectedItems = TreeView.GetSelectedInfos();
                                if (selectedItems.Count <= 1 && _config.RenameEnabled)
                                {
                                        builder.IncludeRename();
                                }

                                if (_config.CopyEnabled)
                                {
                                        builder.IncludeCopy();
                                }

                                if (_config.DeleteEnabled)
                                {
                                        builder.IncludeDelete();
                                }
                        }

                        return builder.Build(tviInfo, OnMenuItemClicked);
                }

                /// <summary>
                /// Dispatches on the clicked entry's type id. Ids that match none of the five known
                /// types are ignored.
                /// </summary>
                private void OnMenuItemClicked(GroupedContextMenuInfo info)
                {
                        if (info.TypeId == WellKnownContextMenuTypes.AddNewItem)
                        {
                                AddNewItemClicked?.Invoke(this, info.SourceItemInfo);
                                return;
                        }

                        if (info.TypeId == WellKnownContextMenuTypes.Rename)
                        {
                                ItemRenamed?.Invoke(this, info.SourceItemInfo);
                                return;
                        }

                        if (info.TypeId == WellKnownContextMenuTypes.Delete)
                        {
                                var treeViewItemInfos = TreeView.GetSelectedInfos();
                                // When more than one node is selected, the delete applies to the
                                // whole selection. Otherwise it applies only to the right-clicked
                                // node, even if a different single node is selected.
                                var selectedItems = treeViewItemInfos.Count <= 1 ? [info.SourceItemInfo] : treeViewItemInfos;
                                ItemsDeleted?.Invoke(this, selectedItems);
                                return;
                        }

                        if (info.TypeId == WellKnownContextMenuTypes.Copy)
                        {
                                var treeViewItemInfos = TreeView.GetSelectedInfos();
                                var selectedItems = treeViewItemInfos.Count <= 1 ? [info.SourceItemInfo] : treeViewItemInfos;
                                // The items are stored in the view model before the event is
                                // raised, so both a Paste menu entry and the paste shortcut can
                                // read them later.
                                _vm.SetCopiedItems(selectedItems);
                                ItemsCopied?.Invoke(this, selectedItems);
                                return;
                        }

                        if (info.TypeId == WellKnownContextMenuTypes.Paste)
                        {
                                // The right-clicked node's info is the paste target.
                                ItemsPasted?.Invoke(this, (info.SourceItemInfo, _vm.GetCopiedItems()));
                                return;
                        }
                }

                /// <summary>
                /// Runs when the search box reports that its typing delay has elapsed, so filtering
                /// happens once per pause rather than on every keystroke.
                /// </summary>
                private void SearchTextBox_TextInputDelayElapsed(object sender, string e)
                {
                        Search(e);
                }

                /// <summary>
                /// Empty or null text does not filter. Instead it calls `RestoreTreeViewState`,
                /// bringing back the state saved when the search box gained focus.
                /// </summary>
                void Search(string searchText)
                {
                        SearchText = searchText;
                        if (!string.IsNullOrEmpty(searchText))
                        {
                                foreach (TreeViewItem item in _vm.Items)
                                {
                                        Search(item, searchText);
                                }
                        }
                        else
                        {
                                _vm.RestoreTreeViewState();
                        }
                }

                /// <summary>
                /// Saves the tree state when focus enters the search box, so the saved expansion is
                /// the one from before this search changed visibility and expansion.
                /// </summary>
                void SearchTextBox_IsKeyboardFocusWithinChanged(object sender, DependencyPropertyChangedEventArgs e)
                {
                        if (sender is SearchTextBox searchTextBox)
                        {
                                if (searchTextBox.IsKeyboardFocusWithin)
                                {
                                        _vm.SaveTreeViewState();
                                }
                        }
                }

                /// <summary>
                /// Matches case-insensitively by lowering both strings. A node stays visible and
                /// expanded if it or any descendant matches. For example, with the text "log", a
                /// group "Core" containing "Logger" stays open, while a sibling "Parser" is
                /// collapsed. Children that do not match are collapsed even when their parent
                /// matches.
                /// </summary>
                bool Search(TreeViewItem treeNode, string searchText)
                {
                        var lowerSearchText = searchText.ToLower();
                        var tviInfo = treeNode.Tag as GroupedTreeViewItemInfo;

                        var matchesNode = tviInfo.Name.ToString().ToLower().Contains(lowerSearchText);
                        // `ToList` forces every child to be searched before `Any` runs. Without
                        // it, `Any` would stop at the first match and later siblings would keep
                        // their old visibility.
                        var matchesChild = treeNode.Items.OfType<TreeViewItem>().Select(item => Search(item, searchText)).ToList().Any(matched => matched);
                        treeNode.Visibility = matchesNode || matchesChild ? Visibility.Visible : Visibility.Collapsed;
                        treeNode.IsExpanded = matchesNode || matchesChild;
                        return matchesNode || matchesChild;
                }

                private void RegisteredKeyCombinationDetected(IKeyCombinationInformation info)
                {
                        // Both shortcuts are ignored when copy and paste are both disabled.
                        if (!_config.CopyEnabled && !_config.PasteEnabled)
                        {
                                return;
                        }

                        // The copy shortcut leaves groups out of the copied items, unlike the Copy
                        // menu entry, which copies the selection as it is.
                        if (info.Id.Equals(WellKnownKeyCombinationIds.Copy) && _config.CopyEnabled)
                        {
                                var items = TreeView.GetSelectedInfos()
                                        .Where(i => !i.Type.Equals(GroupedItemType.Group))
                                        .ToList();
                                _vm.SetCopiedItems(items);
                                ItemsCopied?.Invoke(this, items);
                                return;
                        }

                        if (info.Id.Equals(WellKnownKeyCombinationIds.Paste) && _config.PasteEnabled)
                        {
                                var foundItem = GroupedItemsHelper.Find(_selectedItemInstanceId, _vm.Items);
                                GroupedTreeViewItemInfo target;
                                // Pasting into the selected node works only when that node is a
                                // group. A selected non-group item, or no item found for the
                                // stored id, gives a newly constructed info as the target.
                                if (foundItem.HasValue)
                                {
                                        var tag = foundItem.Value!.Tag as GroupedTreeViewItemInfo;
                                        target = tag.Type.Equals(GroupedItemType.Group)
                                                ? tag
                                                : new GroupedTreeViewItemInfo();
                                }
                                else
                                {
                                        target = new GroupedTreeViewItemInfo();
                                }

                                ItemsPasted?.Invoke(this, (target, _vm.GetCopiedItems()));
                                return;
                        }
                }

                /// <summary>
                /// The last node in the list is treated as the current selection. A node without a
                /// `GroupedTreeViewItemInfo` tag leaves the stored id unchanged and raises no
                /// event. Focus and the add button's state are refreshed in every case.
                /// </summary>
                private void OnTreeViewSelectedItemsChanged(object sender, List<TreeViewItem> items)
                {
                        if (items.Count == 0)
                        {
                                _selectedItemInstanceId = new();
                                SelectionChanged?.Invoke(this, Maybe.Nothing<GroupedTreeViewItemInfo>());
                        }
                        else
                        {
                                var item = items.Last();
                                if (item.Tag is GroupedTreeViewItemInfo info)
                                {
                                        _selectedItemInstanceId = info.InstanceId;
                                        SelectionChanged?.Invoke(this, info);
                                }
                        }

                        Keyboard.Focus(this);
                        SetButtonAddVisibility();
                }

                private void TreeView_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
                {
                        var originalSource = e.OriginalSource as DependencyObject;
                        // In edit mode, a right-click whose original source is the `ScrollViewer`
                        // opens the control-wide `TreeViewContextMenu`. Any other right-click
                        // rebuilds every node's menu first, so selection-dependent entries such as
                        // Rename reflect the current selection.
                        if (_vm.IsEditMode && originalSource is ScrollViewer)
                        {
                                TreeViewContextMenu.IsOpen = true;
                        }
                        else
                        {
                                SetContextMenu();
                                e.Handled = true;
                        }
                }

                /// <summary>
                /// With exactly one selected node, the add targets that node. With no selection or
                /// several selected nodes, the event carries `Nothing`.
                /// </summary>
                private void ButtonAdd_Click(object sender, RoutedEventArgs e)
                {
                        var infos = TreeView.GetSelectedInfos();
                        if (infos.Count == 1)
                        {
                                AddNewItemClicked?.Invoke(this, infos[0]);
                                return;
                        }

                        AddNewItemClicked?.Invoke(this, Maybe.Nothing<GroupedTreeViewItemInfo>());
                }

                private void Add_Click(object sender, RoutedEventArgs e)
                {
                        AddNewItemClicked?.Invoke(this, Maybe.Nothing<GroupedTreeViewItemInfo>());
                }

                /// <summary>
                /// Pastes without a group target, using a newly constructed info as the target.
                /// </summary>
                private void Paste_Click(object sender, RoutedEventArgs e)
                {
                        ItemsPasted?.Invoke(this, (new GroupedTreeViewItemInfo(), _vm.GetCopiedItems()));
                }

                /// <summary>
                /// Re-enables the add button first, then disables it only in `OnlyGroups` mode when
                /// a single selected node is at or beyond `_maxDepth`. For example, with
                /// `_maxDepth` 1 a root group (depth 0) keeps the button enabled, while its child
                /// (depth 1) disables it.
                /// </summary>
                private void SetButtonAddVisibility()
                {
                        _vm.ButtonAddIsEnabled = true;
                        if (_maxDepth <= 0)
                        {
                                return;
                        }

                        if (_groupedItemsType.Equals(GroupedItemsType.OnlyGroups))
                        {
                                if (TreeView.SelectedItems.Count == 1)
                                {
                                        var treeViewItem = TreeView.SelectedItems[0];
                                        if (treeViewItem != null)
                                        {
                                                if (GetDepth(treeViewItem) >= _maxDepth)
                                                {
                                                        _vm.ButtonAddIsEnabled = false;
                                                }
                                        }
                                }
                        }
                }

                /// <summary>
                /// Counts how many logical parents in a row are `TreeViewItem`s, stopping at the
                /// first parent that is not one. A root node's parent is not a tree item, so a root
                /// gets 0 and its children get 1.
                /// </summary>
                private static int GetDepth(TreeViewItem item)
                {
                        var depth = 0;
                        TreeViewItem currentItem = item;

                        while (currentItem.Parent is TreeViewItem parentItem)
                        {
                                currentItem = parentItem;
                                depth++;
                        }

                        return depth;
                }

                private void UserControlBase_MouseDown(object sender, MouseButtonEventArgs e)
                {
                        // Takes keyboard focus on any mouse press, as `SetItems` and selection
                        // changes also do.
                        Keyboard.Focus(this);
                }

                private void UserControlBase_Unloaded(object sender, RoutedEventArgs e)
                {
                        // Saves the tree state when the control is unloaded, so the current state
                        // is kept when the control goes away.
                        _vm.SaveTreeViewState();
                }
        }
}
