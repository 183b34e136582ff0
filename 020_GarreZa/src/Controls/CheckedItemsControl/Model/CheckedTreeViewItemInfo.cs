/*
 * Holds one entry of the checked tree: its ids, group, item-or-group type, display name, icon
 * canvas and check state. Each setter returns early on an equal value and otherwise raises
 * PropertyChanged with the property's name, so bindings refresh only on a real change. SetItems in
 * the control treats entries with the same GroupId as one group, and the entry of type Group
 * becomes the parent node of the others.
 */
using System.ComponentModel;
#region << Using >>
using Calsavex.Aspects.Metalama.Notification;
using GarreZa.Pages.SolutionExplorer.View;
using System.Windows.Controls;
#endregion << Using >>
namespace GarreZa.Controls.CheckedItemsControl.Model;

[NotifyAll]
public class CheckedTreeViewItemInfo : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    protected void OnPropertyChanged(string propertyName) =>
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

    private TreeViewItemId _id;

    public TreeViewItemId Id
    {
        get => _id;

        set
        {
            if (value == _id) return;

            _id = value;

            OnPropertyChanged(nameof(Id));
        }
    }

    private TreeViewItemInstanceId _instanceId;

    public TreeViewItemInstanceId InstanceId
    {
        get => _instanceId;

        set
        {
            if (value == _instanceId) return;

            _instanceId = value;

            OnPropertyChanged(nameof(InstanceId));
        }
    }

    /// <summary>
    /// A new entry gets its own random group id, so it shares no group by default. SetItems puts an
    /// entry at top level only when its GroupId is Guid.Empty, so this default has to be replaced
    /// for the entry to appear.
    /// </summary>
    private TreeViewGroupId _groupId = new(System.Guid.NewGuid());

    public TreeViewGroupId GroupId
    {
        get => _groupId;

        set
        {
            if (value == _groupId) return;

            _groupId = value;

            OnPropertyChanged(nameof(GroupId));
        }
    }

    /// <summary>
    /// Item by default; SetItems creates a parent node only for entries whose type is Group.
    /// </summary>
    private CheckedItemType _type = CheckedItemType.Item;

    public CheckedItemType Type
    {
        get => _type;

        set
        {
            if (value == _type) return;

            _type = value;

            OnPropertyChanged(nameof(Type));
        }
    }

    private string _name = string.Empty;

    public string Name
    {
        get => _name;

        set
        {
            if (value == _name) return;

            _name = value;

            OnPropertyChanged(nameof(Name));
        }
    }

    /// <summary>
    /// Each entry gets its own empty Canvas, and Canvas equality here is by reference, so assigning
    /// a different canvas with the same content still raises PropertyChanged.
    /// </summary>
    private Canvas _icon = new();

    public Canvas Icon
    {
        get => _icon;

        set
        {
            if (value == _icon) return;

            _icon = value;

            OnPropertyChanged(nameof(Icon));
        }
    }

    private bool _isChecked;

    public bool IsChecked
    {
        get => _isChecked;

        set
        {
            if (value == _isChecked) return;

            _isChecked = value;

            OnPropertyChanged(nameof(IsChecked));
        }
    }
}
