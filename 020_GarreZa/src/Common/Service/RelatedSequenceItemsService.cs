using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;

namespace GarreZa.Common.Service;

/// <summary>
/// Keeps the zones and operands of a sequence in line with its steps: the system zones that steps
/// create (timer, decision, cross sequence) go when no step needs them any more, and operands go
/// with the zones or steps they belong to.
/// </summary>
internal class RelatedSequenceItemsService : IRelatedSequenceItemsService
{
    private static readonly HashSet<SystemZoneType> StepSystemZoneTypes =
    [
        SystemZoneType.Timer, SystemZoneType.DecisionPath1, SystemZoneType.DecisionPath1Inv, SystemZoneType.DecisionPath2,
        SystemZoneType.DecisionPath2Inv, SystemZoneType.DecisionXOR, SystemZoneType.CrossSequenceSenderSetter,
        SystemZoneType.CrossSequenceSenderGetter, SystemZoneType.CrossSequenceReceiverSetter, SystemZoneType.CrossSequenceReceiverGetter
    ];

    private readonly IZoneService _zoneService;
    private readonly IZoneOperandService _zoneOperandService;

    public RelatedSequenceItemsService(IZoneService zoneService, IZoneOperandService zoneOperandService)
    {
        _zoneService = zoneService;
        _zoneOperandService = zoneOperandService;
    }

    /// <summary>
    /// The system zones of the removed steps are deleted together with their operands.
    /// </summary>
    public async Task CleanupSystemZones(HashSet<StepId> removedSteps, ZoneCollectionId zoneCollectionId,
        ZoneOperandCollectionId zoneOperandCollectionId, Dictionary<StepId, StepDto> allStepCombis)
    {
        var zones = removedSteps.SelectMany(id => StepModificationHelper.GetExpectedStepSystemZones(id, allStepCombis)).Distinct().ToList();
        await DeleteZonesWithDependencies(zoneCollectionId, zoneOperandCollectionId, zones);
    }

    public async Task HandleDeletions(HashSet<StepId> removedSteps, ZoneCollectionId zoneCollectionId,
        ZoneOperandCollectionId zoneOperandCollectionId, Dictionary<StepId, StepDto> allStepCombis)
    {
        await CleanupSystemZones(removedSteps, zoneCollectionId, zoneOperandCollectionId, allStepCombis);
        await UpdateOperands(zoneOperandCollectionId, operand => !removedSteps.Contains(operand.StepId));
    }

    /// <summary>
    /// The step system zones of the collection that none of the given steps needs any more.
    /// </summary>
    public async Task<List<ZoneId>> GetZonesToDelete(HashSet<StepId> alreadyExistingSteps, ZoneCollectionId zoneCollectionId,
        Dictionary<StepId, StepDto> allStepCombis)
    {
        var expected = alreadyExistingSteps.SelectMany(id => StepModificationHelper.GetExpectedStepSystemZones(id, allStepCombis)).ToHashSet();
        var collection = await _zoneService.Get(zoneCollectionId);
        return collection.Zones
            .Where(zone => StepSystemZoneTypes.Contains(zone.SystemZoneType) && !expected.Contains(zone.Id))
            .Select(zone => zone.Id)
            .ToList();
    }

    public async Task DeleteZonesWithDependencies(ZoneCollectionId zoneCollectionId, ZoneOperandCollectionId zoneOperandCollectionId, List<ZoneId> zonesToDelete)
    {
        if (zonesToDelete.Count == 0) return;

        await HandleDeleteOperandsFromDeleted(zoneOperandCollectionId, zonesToDelete);
        var collection = await _zoneService.Get(zoneCollectionId);
        if (collection.Zones.Any(zone => zonesToDelete.Contains(zone.Id)))
        {
            await _zoneService.Update(ZoneHelper.Delete(collection, zonesToDelete));
        }
    }

    public Task HandleDeleteOperandsFromDeleted(ZoneOperandCollectionId zoneOperandCollectionId, List<ZoneId> deletedZones) =>
        UpdateOperands(zoneOperandCollectionId, operand => !deletedZones.Contains(operand.ZoneId));

    public Task HandleDeleteOperandsFromRemaining(ZoneOperandCollectionId zoneOperandCollectionId, List<ZoneId> remaining) =>
        UpdateOperands(zoneOperandCollectionId, operand => remaining.Contains(operand.ZoneId));

    public Task HandleDeleteOperandsFromRemaining(ZoneOperandCollectionId zoneOperandCollectionId, List<StepDto> steps)
    {
        var stepIds = steps.Select(step => step.Id).ToHashSet();
        return UpdateOperands(zoneOperandCollectionId, operand => stepIds.Contains(operand.StepId));
    }

    /// <summary>
    /// Keeps the operands that pass the check; the collection is written only when one is dropped.
    /// </summary>
    private async Task UpdateOperands(ZoneOperandCollectionId zoneOperandCollectionId, Func<ZoneOperandDto, bool> keep)
    {
        var collection = await _zoneOperandService.Get(zoneOperandCollectionId);
        var kept = collection.Operands.Where(keep).ToList();
        if (kept.Count != collection.Operands.Count)
        {
            await _zoneOperandService.Update(collection with { Operands = kept });
        }
    }
}
