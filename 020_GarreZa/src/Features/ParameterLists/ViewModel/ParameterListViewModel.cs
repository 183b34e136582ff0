/*
 * Loads the parameter lists of one collection and keeps each list's values aligned with the steps
 * of the collection's sequence, giving exactly one value per step. After loading, the entries are
 * aligned with current steps and parameter names. Every step change reported by the step service
 * re-runs the same alignment on Items. Save writes Items back into the stored collection.
 * AddNewItem appends a new input list that already holds a value for every step.
 */
using Calsavex.Shared.Format;
using Calsavex.Shared.Types.Maybe;
using Calsavex.Wpf.ViewModel;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using GarreZa.Features.ParameterLists.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace GarreZa.Features.ParameterLists.ViewModel
{
    public class ParameterListViewModel : ViewModelInitDataBase<ParameterListCollectionId>
    {
        #region Fields

        private readonly IStepService _stepService;
        private readonly ISequenceInfoService _sequenceInfoService;
        private readonly IParameterListService _parameterListService;
        private readonly IParameterService _parameterService;
        /// <summary>
        /// Set from InitData in InitializeAsync and read by Save, AddNewItem and the alignment, so
        /// those need initialization to have run first.
        /// </summary>
        private ParameterListCollectionId _parameterListCollectionId;

        /// <summary>
        /// Null until InitializeAsync assigns the mapped entries.
        /// </summary>
        private ObservableCollection<ParameterListEntry> items;
        public ObservableCollection<ParameterListEntry> Items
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

        /// <summary>
        /// Read by the list view whenever the grid's selection changes.
        /// </summary>
        private ParameterListEntry selectedItem = null;
        public ParameterListEntry SelectedItem
        {
            get => selectedItem;
            set
            {
                if (object.Equals(selectedItem, value))
                    return;
                selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        #endregion Fields

        #region Constructor

        public ParameterListViewModel(IStepService stepService, ISequenceInfoService sequenceInfoService, IParameterListService parameterListService, IParameterService parameterService)
        {
            _stepService = stepService;
            _sequenceInfoService = sequenceInfoService;
            _parameterListService = parameterListService;
            _parameterService = parameterService;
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
            _parameterListCollectionId = InitData;
            // Step events are subscribed before the first load, so changes reported from then on
            // trigger a realignment of Items.
            Subscribe();

            var parameterListDtos = await _parameterListService.GetAllEntries(_parameterListCollectionId);
            // The mapped DTOs are wrapped in a new observable collection so grid bindings see
            // additions and removals.
            Items = new(ParameterListEntryMapper.Map(parameterListDtos));
            // The alignment returns the same collection, so this assignment raises no change
            // notification.
            Items = await GetItemsWithValues(Items);
        }

        internal async Task Save()
        {
            // The stored collection is fetched again and only ParameterLists is replaced through
            // the record copy. All other properties are written back as stored.
            var dto = await _parameterListService.Get(_parameterListCollectionId);
            // The mapping includes values that the alignment added or removed, so those changes
            // are saved too.
            var dtos = ParameterListEntryMapper.Map(Items);

            var resultDto = dto with { ParameterLists = dtos };

            await _parameterListService.UpdateCollection(resultDto);
        }

        /// <summary>
        /// For each list, the loop walks every step. An existing value for that step gets its step
        /// name and its three parameter display texts refreshed, while a missing one gets a default
        /// value appended. Values whose step no longer exists are then removed. For example, with
        /// steps A and B and values for B and C, B is refreshed, A is appended and C is removed,
        /// which leaves the order B, A. The same collection is modified in place and returned.
        /// </summary>
        private async Task<ObservableCollection<ParameterListEntry>> GetItemsWithValues(ObservableCollection<ParameterListEntry> parameterListEntries)
        {
            // Without sequence info, the entries come back untouched.
            Maybe<SequenceInfoDto> seqInfo = await _sequenceInfoService.Find(_parameterListCollectionId);
            if (seqInfo.HasValue)
            {
                var pars = await _parameterService.GetAllIncludingFromParents(seqInfo.Value.ParameterCollectionId);
                var parametersIncludingParents = pars.ToList();
                var steps = await _stepService.GetAll(seqInfo.Value.StepCollectionId);

                if (steps.Any())
                {
                    foreach (var parList in parameterListEntries)
                    {
                        foreach (var step in steps)
                        {
                            // Only the first value for a step is refreshed. A second value with
                            // the same StepId stays, because its step still exists.
                            var plVal = parList.Values.FirstOrDefault(pl => pl.StepId == step.Id);
                            if (plVal is not null)
                            {
                                plVal.StepName = step.Name;

                                // An empty Guid marks a selection with no parameter. Ids that are
                                // not found among the parameters keep their previous DisplayText.
                                if (plVal.Parameter.ParameterId.Guid != System.Guid.Empty && parametersIncludingParents.Exists(p => p.Id == plVal.Parameter.ParameterId))
                                {
                                    plVal.Parameter.DisplayText = parametersIncludingParents.Find(p => p.Id == plVal.Parameter.ParameterId).Name;
                                }
                                if (plVal.WindowNegativeParameter.ParameterId.Guid != System.Guid.Empty && parametersIncludingParents.Exists(p => p.Id == plVal.WindowNegativeParameter.ParameterId))
                                {
                                    plVal.WindowNegativeParameter.DisplayText = parametersIncludingParents.Find(p => p.Id == plVal.WindowNegativeParameter.ParameterId).Name;
                                }
                                if (plVal.WindowPositiveParameter.ParameterId.Guid != System.Guid.Empty && parametersIncludingParents.Exists(p => p.Id == plVal.WindowPositiveParameter.ParameterId))
                                {
                                    plVal.WindowPositiveParameter.DisplayText = parametersIncludingParents.Find(p => p.Id == plVal.WindowPositiveParameter.ParameterId).Name;
                                }
                            }
                            else
                            {
                                plVal = CreateNewParameterListValueEntry(step);
                                parList.Values.Add(plVal);
                            }
                        }

                        // Removals are collected first because removing from Values while
                        // enumerating it throws InvalidOperationException.
                        var valuesToRemove = new ObservableCollection<ParameterListValueEntry>();
                        foreach (var value in parList.Values)
                        {
                            if (!steps.Any(s => s.Id == value.StepId))
                            {
                                valuesToRemove.Add(value);
                            }
                        }

                        foreach (var value in valuesToRemove)
                        {
                            parList.Values.Remove(value);
                        }
                    }
                }
                else
                {
                    // With no steps, every list keeps its place but loses all its values.
                    foreach (var parList in parameterListEntries)
                    {
                        parList.Values.Clear();
                    }
                }
            }

            return parameterListEntries;
        }

        /// <summary>
        /// The list is named from the current time to the second, so two adds within the same
        /// second produce the same name. If no sequence info is found, nothing is added.
        /// </summary>
        internal async void AddNewItem()
        {
            Maybe<SequenceInfoDto> seqInfo = await _sequenceInfoService.Find(_parameterListCollectionId);
            if (seqInfo.HasValue)
            {
                var steps = await _stepService.GetAll(seqInfo.Value.StepCollectionId);
                string name = DateTimeFormatter.NowFileFormattedToSecond();

                var list = new ParameterListEntry
                {
                    Id = new ParameterListId(Guid.NewGuid()),
                    Name = "ParameterList" + name,
                    Type = ParameterListType.Input,
                    Values = []
                };

                // One default value is added per step, so the new list starts out aligned with the
                // sequence's steps.
                foreach (var step in steps)
                {
                    list.Values.Add(CreateNewParameterListValueEntry(step));
                }

                Items.Add(list);
            }
        }

        /// <summary>
        /// New values get a fresh id, a zero value, no function and three empty parameter
        /// selections. Alignment and AddNewItem both use this.
        /// </summary>
        private ParameterListValueEntry CreateNewParameterListValueEntry(StepDto step)
        {
            return new ParameterListValueEntry
            {
                Id = new ParameterListValueId(System.Guid.NewGuid()),
                StepId = step.Id,
                StepName = step.Name,
                Function = AnalogFunction.None,
                Value = 0F,
                ValueName = string.Empty,
                Parameter = new ParameterSelection(),
                WindowNegativeParameter = new ParameterSelection(),
                WindowPositiveParameter = new ParameterSelection(),
            };
        }

        /// <summary>
        /// Three collection-level and three entry-level step events are subscribed. Each one
        /// re-runs the full alignment.
        /// </summary>
        private void Subscribe()
        {
            _stepService.ItemAdded.Subscribe(CollectionChanged);
            _stepService.ItemDeleted.Subscribe(CollectionChanged);
            _stepService.ItemUpdated.Subscribe(CollectionChanged);
            _stepService.EntryAdded.Subscribe(ItemChanged);
            _stepService.EntryDeleted.Subscribe(ItemChanged);
            _stepService.EntryUpdated.Subscribe(ItemChanged);
        }

        /// <summary>
        /// The payload is ignored. Any entry change realigns every list against the current steps.
        /// </summary>
        private async void ItemChanged((StepCollectionId, StepId) tuple)
        {
            Items = await GetItemsWithValues(Items);
        }

        /// <summary>
        /// This overload matches events that carry the step itself. The step is not used, and all
        /// lists are realigned.
        /// </summary>
        private async void ItemChanged((StepCollectionId, StepDto) tuple)
        {
            Items = await GetItemsWithValues(Items);
        }

        /// <summary>
        /// The collection id is not compared with this sequence's step collection, so changes to
        /// any collection realign these lists.
        /// </summary>
        private async void CollectionChanged(StepCollectionId id)
        {
            Items = await GetItemsWithValues(Items);
        }

        /// <summary>
        /// Same as the id overload, for events that carry the collection DTO.
        /// </summary>
        private async void CollectionChanged(StepCollectionDto dto)
        {
            Items = await GetItemsWithValues(Items);
        }
    }
}
