/*
 * Lists a template's connection points and lets the user add, delete or update them. Every change
 * to a point goes through the private _connections collection and then raises ConnectionsChanged
 * with a fresh copy of the points, so a listener holds a list that later edits do not alter.
 * SetAllConnections loads points without raising that event. Selection changes are passed on only
 * between Register and UnRegister, and "Add relation" reports only the id of the selected point.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Driver.DriverEditor.View;

/// <summary>
/// The connection points of a function template in the template editor. Its context menu adds a
/// point of each kind, deletes the selected one or asks for relations of the selected one.
/// </summary>
internal class FunctionTemplateVariableTreeView : UserControl
{
    /// <summary>
    /// The order here sets the order of the add items in the context menu, and each Name becomes
    /// the header "Add " + Name.
    /// </summary>
    private static readonly (FunctionConnectionPointTypeId Type, string Name)[] Kinds =
    [
        (WellKnownFunctionConnectionPointTypeId.In, "In"),
        (WellKnownFunctionConnectionPointTypeId.Out, "Out"),
        (WellKnownFunctionConnectionPointTypeId.InOut, "In Out"),
        (WellKnownFunctionConnectionPointTypeId.Parameter, "Parameter"),
        (WellKnownFunctionConnectionPointTypeId.Cmz, "Cmz"),
        (WellKnownFunctionConnectionPointTypeId.ExternalIo, "External IOs"),
        (WellKnownFunctionConnectionPointTypeId.Local, "Local Connection"),
    ];

    /// <summary>
    /// Adding to or removing from this collection updates the list box by itself. A changed
    /// property of a point does not, which is why Update refreshes the items.
    /// </summary>
    private readonly ObservableCollection<FunctionConnectionPointDefinitionDto> _connections = new();
    private readonly ListBox _listBox = new() { DisplayMemberPath = nameof(FunctionConnectionPointDefinitionDto.Name) };

    public event SelectionChangedEventHandler? SelectionChanged;

    public event EventHandler<FunctionConnectionPointId>? ContextMenuAddRelationClicked;

    public event EventHandler<List<FunctionConnectionPointDefinitionDto>>? ConnectionsChanged;

    public FunctionTemplateVariableTreeView()
    {
        _listBox.ItemsSource = _connections;
        var contextMenu = new ContextMenu();
        foreach (var kind in Kinds)
        {
            // Each pass of a C# foreach has its own kind variable, so each menu item adds points
            // of its own kind.
            contextMenu.Items.Add(CreateMenuItem($"Add {kind.Name}", () => Add(kind.Type)));
        }

        contextMenu.Items.Add(CreateMenuItem("Delete", DeleteSelected));
        // With nothing selected, this item does nothing and raises no event.
        contextMenu.Items.Add(CreateMenuItem("Add relation", () =>
        {
            if (_listBox.SelectedItem is FunctionConnectionPointDefinitionDto selected)
                ContextMenuAddRelationClicked?.Invoke(this, selected.Id);
        }));
        _listBox.ContextMenu = contextMenu;
        Content = _listBox;
    }

    /// <summary>
    /// Calling Register twice subscribes twice, and each selection change is then forwarded twice.
    /// </summary>
    internal void Register() => _listBox.SelectionChanged += OnSelectionChanged;

    internal void UnRegister() => _listBox.SelectionChanged -= OnSelectionChanged;

    /// <summary>
    /// Raises no ConnectionsChanged, so loading points is not reported as an edit.
    /// </summary>
    internal void SetAllConnections(List<FunctionConnectionPointDefinitionDto> connections)
    {
        _connections.Clear();
        foreach (var connection in connections)
            _connections.Add(connection);
    }

    /// <summary>
    /// A new list each call, but it holds the same point objects, so changing one of them changes
    /// the point shown here.
    /// </summary>
    internal List<FunctionConnectionPointDefinitionDto> GetAllConnections() => _connections.ToList();

    internal void UpdateName(FunctionConnectionPointId id, string name)
    {
        Update(id, connection => connection.Name = name);
    }

    internal void UpdateDataType(FunctionConnectionPointId id, FunctionConnectionDataTypes dataType)
    {
        Update(id, connection => connection.DataType = dataType);
    }

    private void Update(FunctionConnectionPointId id, Action<FunctionConnectionPointDefinitionDto> change)
    {
        // An unknown id leaves everything as it is and raises no event.
        var connection = _connections.FirstOrDefault(c => c.Id.Equals(id));
        if (connection == null)
            return;

        change(connection);
        // Re-reads the items so that a changed name appears in the list.
        _listBox.Items.Refresh();
        RaiseConnectionsChanged();
    }

    /// <summary>
    /// A new point gets a fresh id, the data type DINT and a generated description, as in the
    /// function editor, and the flags by which the code generation tells the kinds apart: an input
    /// is fed by a zone output, an output feeds a zone input.
    /// </summary>
    private void Add(FunctionConnectionPointTypeId type)
    {
        // Every added point starts with this same name, so several points can share it until one
        // is renamed.
        var name = "new Connection";
        var point = new FunctionConnectionPointDefinitionDto(name)
        {
            Description = $"Description for {name}",
            Id = new FunctionConnectionPointId(Guid.NewGuid()),
            Type = type,
            DataType = FunctionConnectionDataTypes.DINT
        };
        // Points of the other kinds in Kinds, External IOs and Local Connection, get no flag here.
        if (type.Equals(WellKnownFunctionConnectionPointTypeId.In))
            point.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneType, FunctionConnectionTypes.FunctionConnectionZoneType.Out);
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Out))
            point.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneType, FunctionConnectionTypes.FunctionConnectionZoneType.In);
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.InOut))
            point.Set(WellKnownFunctionConnectionPointPropertyKeys.ZoneType, FunctionConnectionTypes.FunctionConnectionZoneType.InOut);
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter))
            point.Set(WellKnownFunctionConnectionPointPropertyKeys.Parameter, true);
        else if (type.Equals(WellKnownFunctionConnectionPointTypeId.Cmz))
            point.Set(WellKnownFunctionConnectionPointPropertyKeys.Cmz, true);

        _connections.Add(point);
        RaiseConnectionsChanged();
    }

    private void DeleteSelected()
    {
        // The event is raised only when the point was actually removed.
        if (_listBox.SelectedItem is FunctionConnectionPointDefinitionDto selected && _connections.Remove(selected))
            RaiseConnectionsChanged();
    }

    private void RaiseConnectionsChanged() => ConnectionsChanged?.Invoke(this, GetAllConnections());

    private void OnSelectionChanged(object sender, SelectionChangedEventArgs e) => SelectionChanged?.Invoke(this, e);

    private static MenuItem CreateMenuItem(string header, Action action)
    {
        var menuItem = new MenuItem { Header = header };
        // The click arguments are discarded, and the action takes no input.
        menuItem.Click += (_, _) => action();
        return menuItem;
    }
}
