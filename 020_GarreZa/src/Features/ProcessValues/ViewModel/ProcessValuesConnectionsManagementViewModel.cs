/*
 * Holds the state for the process value connections editor. InitializeAsync first gathers the
 * parameters from all parameter collections into one flat list. It then loads the connection
 * collection named by InitData, maps its connections into an observable collection and selects the
 * first entry. Finally it fills each entry's display text from the parameter with the matching
 * Guid. Save reads the stored collection again and writes it back with only its Connections
 * replaced by the edited entries.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;

namespace GarreZa.Features.ProcessValues.ViewModel
{
    class ProcessValuesConnectionsManagementViewModel : ViewModelInitDataBase<ProcessValueConnectionCollectionId>
    {
        private readonly IProcessValueConnectionService _processValueConnectionService;
        private readonly IParameterService _parameterService;

        private ProcessValueConnectionCollectionId _processValueConnectionCollectionId;
        private ObservableCollection<Model.ProcessValueConnectionTableEntry> _processValueConnections;
        private Model.ProcessValueConnectionTableEntry _selectedProcessValueConnection;
        
        /// <summary>
        /// ProcessValue Connections: 
        /// </summary>
        public ObservableCollection<Model.ProcessValueConnectionTableEntry> ProcessValueConnections
        {
            get => _processValueConnections;
            set
            {
                if (Equals(_processValueConnections, value)) return;
                _processValueConnections = value;
                OnPropertyChanged(nameof(ProcessValueConnections));
            }
        }

        public Model.ProcessValueConnectionTableEntry SelectedProcessValueConnection
        {
            get => _selectedProcessValueConnection;
            set
            {
                if (Equals(_selectedProcessValueConnection, value)) return;
                _selectedProcessValueConnection = value;
                OnPropertyChanged(nameof(SelectedProcessValueConnection));
            }
        }

        public ProcessValuesConnectionsManagementViewModel(
            IProcessValueConnectionService processValueConnectionService,
            IParameterService parameterService
        ) {
            _processValueConnectionService = processValueConnectionService;
            _parameterService = parameterService;
        }
        public override void Dispose()
        {
        }

        public override void Initialize()
        {
        }

        public override async Task InitializeAsync()
        {
            // Parameters must be loaded first because the display-text loop below looks them up.
            await LoadParameters();

            _processValueConnectionCollectionId = InitData;
            
            var collection = await _processValueConnectionService.Get(_processValueConnectionCollectionId);

            ProcessValueConnections = new ObservableCollection<Model.ProcessValueConnectionTableEntry>(
                Model.ProcessValueConnectionTableEntryMapper.Map(collection.Connections)
            );

            // If the collection is empty, nothing is selected and SelectedProcessValueConnection
            // stays null.
            if (ProcessValueConnections.Count > 0)
            {
                SelectedProcessValueConnection = ProcessValueConnections[0];
            }

             foreach(var processValue in ProcessValueConnections)
            {
                var parameter = Parameters.FirstOrDefault(x => x.Id.Guid.Equals(processValue.SelectedItem.Id));
                // An entry whose id matches no parameter keeps whatever display text the mapper
                // gave it.
                if (parameter != null)
                {
                    processValue.SelectedItem.DisplayText = Parameters.FirstOrDefault(x => x.Id.Guid.Equals(processValue.SelectedItem.Id)).Name;
                }
            }
        }

        public async Task Save()
        {
            _processValueConnectionCollectionId = InitData;
            
            // The stored collection is read again rather than cached, so its other properties are
            // kept as stored at save time.
            var oldCollection = await _processValueConnectionService.Get(_processValueConnectionCollectionId);

            // The record 'with' expression copies the stored DTO and replaces only Connections.
            var newDto = oldCollection with
            {
                Connections = Model.ProcessValueConnectionTableEntryMapper.Map(ProcessValueConnections),
            };

            await _processValueConnectionService.Update(newDto);

        }

        List<ParameterDto> _parameters = new List<ParameterDto>();
        public List<ParameterDto> Parameters
        {
            get => _parameters;
            set
            {
                if (Equals(_parameters, value)) return;
                _parameters = value;
                OnPropertyChanged(nameof(Parameters));
            }
        }

        private async Task LoadParameters()
        {
            // The list is cleared and refilled in place, so no PropertyChanged is raised for
            // Parameters. A parameter that appears in several collections is added once for each
            // collection.
            Parameters.Clear();

            var parameterCollections = await _parameterService.GetAll();
            foreach (var parameterCollection in parameterCollections)
            {
                foreach (var parameter in parameterCollection.Parameters)
                {
                    Parameters.Add(parameter);
                }
            }           
        }
    }
}
