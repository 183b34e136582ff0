/*
 * Loads and saves the data behind a system layer view: zones, zone operands, steps and a logic
 * diagram, each through its own service. Get fetches the four items one after another and bundles
 * them. Store splits an operand table into an operand list and per-zone values, replaces the
 * stored operand list, then rebuilds the zone collection. Each rebuilt zone starts from a zone
 * edited in the property view, else the stored zone, else one converted from table values. It then
 * takes its mapping, extension and matrix index from the table, and input-inverted zones get their
 * virtual inversion flag recomputed.
 */
namespace GarreZa.Features.SystemLayer.View
{
    using Bridelor.Project.Model.Dto;
    using Bridelor.Project.Model.Ids;
    using Bridelor.Project.Model.Service;
    using GarreZa.Common;
    using Calsavex.AppFactory;
    using GarreZa.Features.SystemLayer.View.Property;

    internal class SystemLayerStorageService : ISystemLayerStorageService, IUIController
    {
        private readonly IZoneService _zoneService;
        private readonly IStepService _stepService;
        private readonly IZoneOperandService _zoneOperandService;
        private readonly ILogicDiagramService _logicDiagramService;
        public SystemLayerStorageService(IZoneService zoneService, IStepService stepService, IZoneOperandService zoneOperandService, ILogicDiagramService logicDiagramService)
        {
            _zoneService = zoneService;
            _stepService = stepService;
            _zoneOperandService = zoneOperandService;
            _logicDiagramService = logicDiagramService;
        }

        /// <summary>
        /// The four service calls are awaited in sequence, not concurrently.
        /// </summary>
        public async Task<SequenceProcessItems> Get(ZoneCollectionId collectionId, ZoneOperandCollectionId zoneOperandCollectionId, StepCollectionId stepCollectionId, LogicDiagramId diagramId)
        {
            var zoneCollection = await _zoneService.Get(collectionId);
            var opCollection = await _zoneOperandService.Get(zoneOperandCollectionId);
            var stepCollection = await _stepService.Get(stepCollectionId);
            var logicDiagram = await _logicDiagramService.Get(diagramId);

            return new SequenceProcessItems() { Steps = stepCollection, Zones = zoneCollection, Operands = opCollection, LogicDiagram = logicDiagram };
        }

        /// <summary>
        /// Operands are written before zones in two separate service calls, so if the zone update
        /// throws, the new operand list is already stored.
        /// </summary>
        public async Task Store(ZoneCollectionId collectionId, OperandTableDataSet operandTable, ZoneOperandCollectionId zoneOperandCollectionId, StepCollectionId stepCollectionId, SystemLayerPropertyViewHelper propertyViewHelper )
        {
            var (newOperands, zoneValues) = TableDataHelper.Dissolve(operandTable);
            var zones = zoneValues.Values.ToList();
            await UpdateOperands(zoneOperandCollectionId, newOperands);
            await UpdateZones(zones, collectionId, propertyViewHelper);
        }

        /// <summary>
        /// The with-expression keeps every field of the stored record except Operands, which is
        /// replaced wholesale.
        /// </summary>
        private async Task UpdateOperands(ZoneOperandCollectionId zoneOperandCollectionId, List<ZoneOperandDto> newOperands)
        {
            var current = await _zoneOperandService.Get(zoneOperandCollectionId);
            var updated = current with { Operands = newOperands };
            await _zoneOperandService.Update(zoneOperandCollectionId, updated);
        }

        /// <summary>
        /// The collection's Zones list is replaced by the rebuilt list, so only zones present in
        /// the table remain in the stored collection.
        /// </summary>
        private async Task UpdateZones(List<ZoneInfo> zonesFromTable, ZoneCollectionId collectionId, SystemLayerPropertyViewHelper propertyViewHelper)
        {
            var zoneCollection = await _zoneService.Get(collectionId);
            var zoneCombis = await GetZonesWithInfos(zonesFromTable, propertyViewHelper);
            var zoneCombisAfterCorrectingInverse = SetInputInvertedInInvertedZones(zoneCombis);
            var updatedCollection = zoneCollection with { Zones = zoneCombisAfterCorrectingInverse };
            await _zoneService.Update(updatedCollection);
        }

        /// <summary>
        /// Example: zone A is InputInverted and maps to B, whose VirtualInputInverted is false, so
        /// A gets true. B's flag is read from the uncorrected input list, not from its corrected
        /// entry. ToDictionary throws if two zones share an id.
        /// </summary>
        private List<ZoneDto> SetInputInvertedInInvertedZones(List<ZoneDto> zoneCombis)
        {
            var lookup = zoneCombis.ToDictionary(z => z.Id);

            var correctedZoneCombis = new List<ZoneDto>();

            foreach (var zone in zoneCombis)
            {
                if(zone.ZoneType == Bridelor.Project.Model.Types.ZoneType.InputInverted)
                {
                    // A mapped id not found in the list, including the empty id that GetId uses
                    // for a missing mapping, leaves the zone unchanged.
                    if(lookup.ContainsKey(zone.SpecificInfo.ZoneMapped))
                    {
                        var mapped = lookup[zone.SpecificInfo.ZoneMapped];
                        var updatedSpecific = zone.SpecificInfo with { VirtualInputInverted = !mapped.SpecificInfo.VirtualInputInverted };
                        var updatedZone = zone with { SpecificInfo = updatedSpecific };
                        correctedZoneCombis.Add(updatedZone);
                    }
                    else
                    {
                        correctedZoneCombis.Add(zone);
                    }
                }
                else
                {
                    correctedZoneCombis.Add(zone);
                }
            }
            return correctedZoneCombis;
        }

        /// <summary>
        /// Zones are awaited one at a time in table order, and the dictionary Add throws if the
        /// table lists the same ZoneId twice.
        /// </summary>
        private async Task<List<ZoneDto>> GetZonesWithInfos(List<ZoneInfo> zonesFromTables, SystemLayerPropertyViewHelper propertyViewHelper)
        {
            var lookupZones = new Dictionary<ZoneId, ZoneDto>();

            foreach (var zoneValue in zonesFromTables)
            {
                var currentlyStored = await propertyViewHelper.GetCurrentlyStoredZoneCombination(zoneValue.ZoneId);

                var zoneToUse = currentlyStored.HasValue ? 
                                    currentlyStored.Value : 
                                    ZoneValueHelper.Convert(zoneValue);

                // The edit lookup uses the id and type of zoneToUse, so a stored zone's type, not
                // the table row's, selects the edited view.
                var changed = propertyViewHelper.FindModifiedPropertyView(zoneToUse.Id, zoneToUse.ZoneType);
                if (changed.HasValue)
                {
                    // Mapping and extension ids always come from the table row, overwriting any
                    // values in the edited view.
                    var updated = changed.Value with { SpecificInfo = MergeSpecificData(zoneValue, changed.Value.SpecificInfo) };
                    lookupZones.Add(zoneValue.ZoneId, updated);
                }
                else
                {
                    var updated = zoneToUse with { SpecificInfo = MergeSpecificData(zoneValue, zoneToUse.SpecificInfo) };
                    lookupZones.Add(zoneValue.ZoneId, updated);
                }
            }

            var correctedZoneIndices = CorrectZoneIndices(lookupZones, zonesFromTables);
            return [.. correctedZoneIndices.Values ];
        }

        private ZoneSpecificInfoDto MergeSpecificData(ZoneInfo zoneValue, ZoneSpecificInfoDto specific)
        {
            return specific with
            {
                ZoneMapped = GetId(zoneValue.Mapped),
                ZoneExtends = GetId(zoneValue.Extension),
            };
        }

        /// <summary>
        /// A Maybe without a value becomes a ZoneId wrapping Guid.Empty, which stands for no
        /// referenced zone.
        /// </summary>
        private ZoneId GetId(Calsavex.Shared.Types.Maybe.Maybe<ZoneId> mb)
        {
            if (mb.HasNoValue)
                return new ZoneId(Guid.Empty);
            return mb.Value;
        }

        /// <summary>
        /// Every table zone was added to existingZones by GetZonesWithInfos, so the indexer lookup
        /// finds it. Example: the table index is 3 and the zone holds 5, so a copy with
        /// ZoneMatrixIndex 3 is stored. Equal indices keep the zone as it is.
        /// </summary>
        private Dictionary<ZoneId, ZoneDto> CorrectZoneIndices(Dictionary<ZoneId, ZoneDto> existingZones, List<ZoneInfo> zonesFromTables)
        {
            var result = new Dictionary<ZoneId, ZoneDto>();

            foreach(var zoneValue in zonesFromTables)
            {
                var zoneId = zoneValue.ZoneId;

                var existingZoneCombi = existingZones[zoneId];
                var isOpIndexSame = zoneValue.OperandMatrixIndex == existingZoneCombi.ZoneMatrixIndex;
                if (!isOpIndexSame)
                {
                    var newZoneCombi = existingZoneCombi with { ZoneMatrixIndex = zoneValue.OperandMatrixIndex };
                    result.Add(zoneId, newZoneCombi);
                }
                else
                {
                    result.Add(zoneId, existingZoneCombi);
                }
            }
            return result;
        }

    }
}
