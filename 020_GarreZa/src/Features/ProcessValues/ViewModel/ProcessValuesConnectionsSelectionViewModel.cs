/*
 * Gathers every parameter from the parameter service into one flat list, then maps the connections
 * of the first process value connection collection into table entries. The first entry becomes the
 * selection, and each entry's selected item takes its display text from the parameter with the
 * matching GUID. InitializeAsync does all of this work, while Initialize and Dispose do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Features.ProcessValues.Model;
using Calsavex.Wpf.ViewModel;



namespace GarreZa.Features.ProcessValues.ViewModel;

internal class ProcessValuesConnectionsSelectionViewModel : ViewModelInitDataBase<ProcessValueConnectionCollectionId>
{
    private readonly IProcessValueConnectionService _processValueConnectionService;
    private readonly IParameterService             _parameterService;
    private ProcessValueConnectionCollectionId     _processValueConnectionCollectionId;

    private ObservableCollection<ProcessValueConnectionTableEntry> _processValueConnections;
    public ObservableCollection<ProcessValueConnectionTableEntry> ProcessValueConnections
    {
        get => _processValueConnections;
        set
        {
            // An ObservableCollection compares by reference, so assigning any new instance raises
            // the notification even when its contents are equal.
            if(Equals(_processValueConnections, value))
            {
                return;
            }
            _processValueConnections = value;
            OnPropertyChanged(nameof(ProcessValueConnections));
        }
    }

    private ProcessValueConnectionTableEntry _selectedProcessValueConnection;
    public ProcessValueConnectionTableEntry SelectedProcessValueConnection
    {
        get => _selectedProcessValueConnection;
        set
        {
            if(Equals(_selectedProcessValueConnection, value))
            {
                return;
            }
            _selectedProcessValueConnection = value;
            OnPropertyChanged(nameof(SelectedProcessValueConnection));
        }
    }

    private List<ParameterDto> _parameters = new();
    public List<ParameterDto> Parameters
    {
        get => _parameters;
        set
        {
            if(Equals(_parameters, value))
            {
                return;
            }
            _parameters = value;
            OnPropertyChanged(nameof(Parameters));
        }
    }

    public ProcessValuesConnectionsSelectionViewModel(IProcessValueConnectionService processValueConnectionService, IParameterService parameterService)
    {
        _processValueConnectionService = processValueConnectionService;
        _parameterService              = parameterService;
    }

    public override void Dispose()
    {
    }

    public override void Initialize()
    {
    }

    public override async Task InitializeAsync()
    {
        // This must run first, because the naming loop below looks up names in Parameters.
        await LoadParameters();
        // Only the first collection returned by the service is used. When there is none, the table
        // becomes an empty collection and the selection is not touched.
        var processValueConnectionCollection = (await _processValueConnectionService.GetAll()).FirstOrDefault();
        if(processValueConnectionCollection == null)
        {
            ProcessValueConnections = new ObservableCollection<ProcessValueConnectionTableEntry>();
            return;
        }

        ProcessValueConnections = new ObservableCollection<ProcessValueConnectionTableEntry>(ProcessValueConnectionTableEntryMapper.Map(processValueConnectionCollection.Connections));
        if(ProcessValueConnections.Count > 0)
        {
            // With no entries, the previous selection is left as it was.
            SelectedProcessValueConnection = ProcessValueConnections[0];
        }

        foreach(ProcessValueConnectionTableEntry processValue in ProcessValueConnections)
        {
            // An entry with no matching parameter keeps the DisplayText the mapper gave it. If
            // GUIDs repeat, the first parameter in load order supplies the name.
            if(Parameters.FirstOrDefault(x => x.Id.Guid.Equals(processValue.SelectedItem.Id)) != null)
            {
                processValue.SelectedItem.DisplayText = Parameters.FirstOrDefault(x => x.Id.Guid.Equals(processValue.SelectedItem.Id)).Name;
            }
        }
    }

    private async Task LoadParameters()
    {
        // Clearing the list in place keeps the same instance, so no Parameters notification is
        // raised, and calling this again does not add duplicates.
        Parameters.Clear();

        var parameterCollections = await _parameterService.GetAll();
        foreach(var parameterCollection in parameterCollections)
        {
            foreach(var parameter in parameterCollection.Parameters)
            {
                Parameters.Add(parameter);
            }
        }
    }
    
}
