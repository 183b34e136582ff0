/*
 * Holds the editable list of process value connections for one collection id, as table entries
 * built from the service's DTOs. Loading and SetData both map DTOs to entries and then fill in
 * each entry's display text from the name of the parameter whose Guid matches, searched across all
 * parameter collections. Add, Delete, Rename, Copy and Paste change only the in-memory list or the
 * clipboard; nothing is stored until OnSaveAsync writes the list back through the service. Tree
 * actions find their entry by matching GroupedTreeViewItemInfo.InstanceId against the entry ids.
 * InitializeAsync must run first, because it sets the collection id that LoadAsync and OnSaveAsync
 * use.
 */
using Calsavex.Aspects.Metalama.Notification;
using Calsavex.Shared.Format;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.GroupedItemsControl.Model;
using GarreZa.Features.ProcessValues.Model;
using GarreZa.Features.ProcessValues.View;
using GarreZa.Features.ProcessValues.Validation;
using GarreZa.Features.ProjectClipboard.Service;
using GarreZa.Features.Rename;
using GarreZa.Features.Rename.View;
using GarreZa.Helper;
using GarreZa.Validations;
using GarreZa.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.ProcessValues.ViewModel;

internal class ProcessValueConnectionViewModel : ViewModelInitDataBase<ProcessValueConnectionCollectionId>
{
    private readonly IProcessValueConnectionService _service;
    private readonly IParameterService _parameterService;
    private readonly IClipboardController _clipboardController;
    private ProcessValueConnectionCollectionId _collectionId;
    private ObservableCollection<ProcessValueConnectionTableEntry> _connections = new ();
    public ObservableCollection<ProcessValueConnectionTableEntry> Connections
    {
        get => _connections;
        set
        {
            if (Equals(_connections, value)) return;
            _connections = value;
            OnPropertyChanged();
        }
    }

    [Notify]
    public ProcessValueConnectionTableEntry SelectedConnection { get; set; }

    public ProcessValueConnectionViewModel(
        IProcessValueConnectionService service, 
        IParameterService parameterService,
        IClipboardController clipboardController)
    {
        _service = service;
        _parameterService = parameterService;
        _clipboardController = clipboardController;
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        _collectionId = InitData;
        await LoadAsync();
    }

    /// <summary>
    /// Parameters from every collection are flattened into one list, so a connection can resolve a
    /// parameter from any collection.
    /// </summary>
    private async Task LoadAsync()
    {
        var processValueConnections = await _service.Get(_collectionId);
        var entries = ProcessValueConnectionTableEntryMapper.Map(processValueConnections.Connections);

        var parameterCollections = await _parameterService.GetAll();
        var parameters = parameterCollections.SelectMany(c => c.Parameters).ToList();

        foreach (var entry in entries)
        {
            // Entries without a target are skipped. Entries whose Guid matches no parameter keep
            // the display text they got from the mapper.
            if (entry.SelectedItem.Id == Guid.Empty) continue;

            var parameter = parameters
                .FirstOrDefault(p => p.Id.Guid == entry.SelectedItem.Id);

            if (parameter != null)
                entry.SelectedItem.DisplayText = parameter.Name;
        }

        // The whole collection is replaced, not changed in place, so bindings are refreshed
        // through the Connections property change.
        Connections = new ObservableCollection<ProcessValueConnectionTableEntry>(entries);
    }

    internal IEnumerable<ProcessValueConnectionDto> GetData()
    {
        return ProcessValueConnectionTableEntryMapper.Map(Connections);
    }

    /// <summary>
    /// Rebuilds the list from DTOs using the same name resolution as LoadAsync.
    /// </summary>
    internal async Task SetData(IEnumerable<ProcessValueConnectionDto> data)
    {
        var entries = ProcessValueConnectionTableEntryMapper.Map(data);

        var parameterCollections = await _parameterService.GetAll();
        var parameters = parameterCollections.SelectMany(c => c.Parameters).ToList();

        foreach (var entry in entries)
        {
            if (entry.SelectedItem.Id == Guid.Empty) continue;

            var parameter = parameters
                .FirstOrDefault(p => p.Id.Guid == entry.SelectedItem.Id);

            if (parameter != null)
                entry.SelectedItem.DisplayText = parameter.Name;
        }

        Connections = new ObservableCollection<ProcessValueConnectionTableEntry>(entries);

        // Connections now holds new instances, so the old SelectedConnection would point at an
        // object that is no longer listed. It is looked up again by Id and becomes null if no
        // entry has that Id.
        if(SelectedConnection != null)
            SelectedConnection = Connections.FirstOrDefault(x => x.Id == SelectedConnection.Id);
    }

    public void SetSelectedConnection(GroupedTreeViewItemInfo info)
    {
        SelectedConnection = Connections.FirstOrDefault(c => c.Id.Guid == info.InstanceId.Guid);
    }

    internal void Add()
    {
        // The name is the resource prefix, an underscore and the current time formatted to the
        // millisecond.
        var name = ProcessValuesResource.NewProcessValueConnection + "_" +
                   DateTimeFormatter.FileFormatToMilliSecond(DateTimeOffset.Now);

        // A new entry gets a fresh id, the Parameter type, an empty description and an empty
        // ItemSelection, which means no target.
        var entry = new ProcessValueConnectionTableEntry()
        {
            Id = new ProcessValueConnectionId(Guid.NewGuid()),
            Name = name,
            ConnectionType = ProcessValueConnectionType.Parameter,
            Description = string.Empty,
            SelectedItem = new ItemSelection()
        };

        Connections.Add(entry);
    }

    /// <summary>
    /// An unknown tree item is ignored without error.
    /// </summary>
    internal void Delete(GroupedTreeViewItemInfo info)
    {
        var connection = Connections.FirstOrDefault(c => c.Id.Guid == info.InstanceId.Guid);
        
        if(connection == null) return;
        
        Connections.Remove(connection);
    }

    internal void Rename(GroupedTreeViewItemInfo info)
    {
        var connection = Connections.FirstOrDefault(c => c.Id.Guid == info.InstanceId.Guid);

        if (connection == null) return;
        
        var config = ContainerWindowConfig.DefaultWithOkCancelButtonResizeByContent(RenameResource.Title, RenameResource.EnterNewName);
        // The unique-name rule checks against the connection being renamed via the tree item.
        var validationRule = new ProcessValueConnectionUniqueNameValidationRule()
        {
            Connections = Connections, CurrentConnection = connection,
        };

        // The new name must pass both the PLC naming rule and the uniqueness rule before the
        // dialog can confirm it.
        var rules = new List<System.Windows.Controls.ValidationRule>
        {
            new PlcConformNameRule(), validationRule
        };

        var renameView = new RenameView(connection.Name, rules);
        var containerWindow = new ContainerWindow(config, renameView);
        var isOk = containerWindow.ShowDialog();
        // The name changes only when the dialog returns true. Cancelling leaves the entry
        // untouched.
        if (isOk == true)
        {
            connection.Name = renameView.Text;
        }
    }

    public void ClearClipboard()
    {
        // Copying an empty list replaces the clipboard's process value connections, which ends the
        // accumulation done by Copy.
        _clipboardController.Copy(new List<ProcessValueConnectionDto>());
    }

    public void Copy(GroupedTreeViewItemInfo treeViewItemSource)
    {
        ProcessValueConnectionTableEntry connection;

        // An empty InstanceId means the request does not come from a specific tree item, so the
        // current SelectedConnection is copied instead.
        if (treeViewItemSource.InstanceId.Guid == Guid.Empty)
        {
            if (SelectedConnection == null) return;
            connection = SelectedConnection;
        }
        else
        {
            connection = Connections.FirstOrDefault(x => x.Id.Guid == treeViewItemSource.InstanceId.Guid);
            if (connection == null) return;
        }

        // The deep copy gets a new id, so the clipboard entry never shares an id with a listed
        // connection.
        var copy = CopyHelper.DeepCopy(connection);
        copy.Id = new ProcessValueConnectionId(Guid.NewGuid());
        copy.Name = connection.Name;

        // The copy is appended to whatever connections the clipboard already holds. Repeated
        // copies therefore collect until ClearClipboard runs.
        var clipboard = _clipboardController.GetContent().ProcessValueConnections?.ToList()
                        ?? new List<ProcessValueConnectionDto>();
        clipboard.Add(ProcessValueConnectionTableEntryMapper.Map(copy));

        _clipboardController.Copy(clipboard);
    }

    public void Paste()
    {
        var clipboard = _clipboardController.GetContent().ProcessValueConnections;
        if (clipboard == null || !clipboard.Any()) return;

        var source = ProcessValueConnectionTableEntryMapper.Map(clipboard);
        // Each paste gets new ids, so pasting the same clipboard twice never duplicates an id.
        // Names are checked against the list as it grows, and "_Copy" is appended until the name
        // is unique.
        foreach (var connection in source)
        {
            connection.Id = new ProcessValueConnectionId(Guid.NewGuid());
            // The names are re-read on every check. For example, pasting "A" when "A" and "A_Copy"
            // already exist gives "A_Copy_Copy".
            while (GetConnectionNames().Contains(connection.Name))
                connection.Name += "_Copy";
            Connections.Add(connection);
        }
    }

    public List<string> GetConnectionNames()
    {
        return Connections.Select(c => c.Name).ToList();
    }

    public async Task OnSaveAsync()
    {
        // The stored collection is fetched again and only its Connections are replaced with a
        // record `with` copy, so every other field keeps its stored value.
        var processValueConnectionsCollection = await _service.Get(_collectionId);
        var updated = processValueConnectionsCollection with { Connections = ProcessValueConnectionTableEntryMapper.Map(Connections) };

        await _service.Update(updated);
    }

    public override void Dispose()
    {
    }
}
