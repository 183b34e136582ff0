/*
 * Keeps a cache that maps each cross-sequence receiver step to a display name, and builds
 * selection lists for the property editor from it. The constructor subscribes to step and
 * sequence-info updates and starts a first reload. Every later update starts a fresh reload, and a
 * version counter throws away results from any reload overtaken by a newer one. The selection
 * methods read the cache without waiting, so until a reload finishes they offer only "None". Every
 * list starts with "None" and leaves out the step being edited.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace GarreZa.Features.LogicDiagram.View
{
    internal class CrossSequenceController : ICrossSequenceController, IUIController
    {
        private readonly IStepService _stepService;
        private readonly ISequenceInfoService _sequenceInfoService;
        /// <summary>
        /// Keys are receiver step ids. Values are "SequenceName.StepName", or only the step name
        /// when no sequence info is found for the step's collection.
        /// </summary>
        private readonly Dictionary<StepId, string> _receiverStepNames = new();
        /// <summary>
        /// Raised at the start of every reload. A reload applies its results only if it still holds
        /// the latest value.
        /// </summary>
        private int _reloadVersion;

        public CrossSequenceController(IStepService stepService,
            ISequenceInfoService sequenceInfoService)
        {
            _stepService = stepService;
            _sequenceInfoService = sequenceInfoService;

            _stepService.ItemUpdated.Subscribe(OnStepChange);
            _sequenceInfoService.ItemUpdated.Subscribe(OnSeqChange);
            // Not awaited, so the constructor returns before the cache is filled.
            ReloadData();
        }

        internal async Task ReloadData()
        {
            // Filled into a local map across awaits and applied only if no newer reload started.
            int version = ++_reloadVersion;
            var names = new Dictionary<StepId, string>();
            var collections = await _stepService.GetAll();
            foreach (StepCollectionDto collection in collections)
            {
                foreach (var step in collection.Steps)
                {
                    if (step.StepType == StepType.CrossSequenceReceiver)
                    {
                        // Looked up by collection id once for each receiver step, not once per
                        // collection. For example, collection "Main" with receiver "Wait" gives
                        // "Main.Wait".
                        var seqInfo = await _sequenceInfoService.Find(collection.Id);
                        StringBuilder b = new StringBuilder();
                        if (seqInfo.HasValue)
                        {
                            b.Append(seqInfo.Value.Name);
                            b.Append('.');
                        }

                        b.Append(step.Name);

                        names[step.Id] = b.ToString();
                    }
                }
            }

            // Take two overlapping reloads: A has version 1 and B has version 2. A sees 2 here and
            // drops its map, so an older fetch never overwrites a newer one.
            if (version != _reloadVersion)
            {
                return;
            }

            _receiverStepNames.Clear();
            foreach (var kvp in names)
            {
                _receiverStepNames.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Nothing can await this handler, so a failed reload does not reach the code that raised
        /// the update.
        /// </summary>
        private async void OnStepChange(StepCollectionDto dto)
        {
            await ReloadData();
        }

        private async void OnSeqChange(SequenceInfoDto dto)
        {
            await ReloadData();
        }

        List<Property.Model.SelectionValue<StepId>> ICrossSequenceController.GetItemSelections(StepId targetStep)
        {
            List<Property.Model.SelectionValue<StepId>> values = new List<Property.Model.SelectionValue<StepId>> { CreateNoneValue() };
            foreach (var kvp in _receiverStepNames)
            {
                if (!targetStep.Equals(kvp.Key))
                {
                    Property.Model.SelectionValue<StepId> value = new Property.Model.SelectionValue<StepId>(kvp.Key, kvp.Value);
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// Like the synchronous overload, but it first fetches the filterOut collection. Receivers
        /// inside that collection are then left out of the list too.
        /// </summary>
        async Task<List<Property.Model.SelectionValue<StepId>>> ICrossSequenceController.GetItemSelections(StepId targetStep, StepCollectionId filterOut)
        {
            var collection = await _stepService.Get(filterOut);

            var exlude = GetItems(collection);
            List<Property.Model.SelectionValue<StepId>> values = new List<Property.Model.SelectionValue<StepId>> { CreateNoneValue() };
            foreach (var kvp in _receiverStepNames)
            {
                if (!targetStep.Equals(kvp.Key) && !exlude.Contains(kvp.Key))
                {
                    Property.Model.SelectionValue<StepId> value = new Property.Model.SelectionValue<StepId>(kvp.Key, kvp.Value);
                    values.Add(value);
                }
            }
            return values;
        }

        /// <summary>
        /// Uses the same receiver-type test as ReloadData, so the exclusion set matches the cache
        /// keys.
        /// </summary>
        private HashSet<StepId> GetItems(StepCollectionDto collection)
        {
            HashSet<StepId> exclude = new HashSet<StepId>();
            foreach (var step in collection.Steps)
            {
                if (step.StepType == StepType.CrossSequenceReceiver)
                {
                    exclude.Add(step.Id);
                }
            }

            return exclude;
        }

        /// <summary>
        /// Returns the cached name for a known id. An unknown id gets "None", which covers a reload
        /// that has not finished and a receiver no longer in the cache.
        /// </summary>
        Property.Model.SelectionValue<StepId> ICrossSequenceController.GetSelectedItem(StepId crossSequenceId)
        {
            if (_receiverStepNames.ContainsKey(crossSequenceId))
            {
                Property.Model.SelectionValue<StepId> value = new Property.Model.SelectionValue<StepId>(crossSequenceId, _receiverStepNames[crossSequenceId]);
                return value;
            }
            return CreateNoneValue();
        }

        private static Property.Model.SelectionValue<StepId> CreateNoneValue()
        {
            // The empty Guid serves as the id of the "None" entry.
            Property.Model.SelectionValue<StepId> value = new Property.Model.SelectionValue<StepId>(new StepId(Guid.Empty), "None");
            return value;
        }
    }
}
