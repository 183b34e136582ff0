/*
 * Backs the details view for a single parameter list, with init data pairing that list entry with
 * its collection id. InitializeAsync first shows the entry's own values and then loads every
 * parameter reachable from the collection's sequence, including those from parents, so values can
 * offer them for selection. If the sequence info is not found, the parameter list stays empty.
 */
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Features.ParameterLists.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.ParameterLists.ViewModel
{
    internal class ParameterListDetailsViewModel : ViewModelInitDataBase<(ParameterListEntry, ParameterListCollectionId)>
    {
        #region Fields

        private readonly IParameterService _parameterService;
        private readonly ISequenceInfoService _sequenceInfoService;

        #endregion Fields

        #region Properties

        /// <summary>
        /// This starts as an empty list so bindings have something to read before the load
        /// completes, or when it never happens.
        /// </summary>
        private List<ParameterDto> parametersIncludingParents = [];
        public List<ParameterDto> ParametersIncludingParents
        {
            get => parametersIncludingParents;
            set
            {
                // List<T> does not override Equals, so this is a reference check. Assigning a new
                // list with identical contents still raises the notification.
                if (object.Equals(parametersIncludingParents, value))
                    return;
                parametersIncludingParents = value;
                OnPropertyChanged(nameof(ParametersIncludingParents));
            }
        }

        private ObservableCollection<ParameterListValueEntry> items = [];
        public ObservableCollection<ParameterListValueEntry> Items
        {
            get => items;
            set
            {
                if (object.Equals(items, value))
                    return;
                items = value;
                OnPropertyChanged(nameof(Items));
            }
        }

        #endregion Properties

        #region Constructor

        public ParameterListDetailsViewModel(IParameterService parameterService, ISequenceInfoService sequenceInfoService)
        {
            _parameterService = parameterService;
            _sequenceInfoService = sequenceInfoService;
        }

        #endregion Constructor

        public override void Dispose()
        {

        }

        public override void Initialize()
        {

        }

        public override async Task InitializeAsync()
        {
            // Items are set synchronously before the first await, so values appear before the
            // parameter lookup completes.
            LoadItems(InitData.Item1);
            await LoadParameters(InitData.Item2);
        }

        private void LoadItems(ParameterListEntry parameterListEntry)
        {
            // A null entry leaves Items as the initial empty collection.
            if (parameterListEntry != null)
            {
                // This shares the entry's own collection instead of copying it. Edits made in the
                // details view therefore change the entry that the list view model maps and saves.
                Items = parameterListEntry.Values;
            }
        }

        private async Task LoadParameters(ParameterListCollectionId parameterListCollectionId)
        {
            // When no sequence info exists, ParametersIncludingParents keeps its previous value,
            // which is empty on first load.
            Maybe<SequenceInfoDto> seqInfo = await _sequenceInfoService.Find(parameterListCollectionId);
            if (seqInfo.HasValue)
            {
                var pars = await _parameterService.GetAllIncludingFromParents(seqInfo.Value.ParameterCollectionId);
                ParametersIncludingParents = pars.ToList();
            }
        }
    }
}
