using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Common.Service;

/// <summary>
/// Handles extern deletions for zones and cross sequences
/// </summary>
internal interface IRelatedSequenceItemsService : ISharedService
{
    /// <summary>
    /// Cleans up zones that are no longer associated with any steps
    /// </summary>
    /// <param name="removedSteps"></param>
    /// <param name="zoneCollectionId"></param>
    /// <param name="zoneOperandCollectionId"></param>
    /// <param name="allStepCombis"></param>
    /// <returns></returns>
    Task CleanupSystemZones(HashSet<StepId> removedSteps, ZoneCollectionId zoneCollectionId, ZoneOperandCollectionId zoneOperandCollectionId, Dictionary<StepId, StepDto> allStepCombis);

    /// <summary>
    /// Handles the deletions of steps and nested sequences in sequences.
    /// </summary>
    /// <param name="removedSteps"></param>
    /// <param name="zoneCollectionId"></param>
    /// <param name="zoneOperandCollectionId"></param>
    /// <param name="allStepCombis"></param>
    /// <returns></returns>
    Task HandleDeletions(
        HashSet<StepId> removedSteps,
        ZoneCollectionId zoneCollectionId,
        ZoneOperandCollectionId zoneOperandCollectionId,
        Dictionary<StepId, StepDto> allStepCombis);

    /// <summary>
    /// Returns the zones of the collection that no step in allStepCombis refers to any more;
    /// alreadyExistingSteps is the set of steps still present.
    /// </summary>
    Task<List<ZoneId>> GetZonesToDelete(HashSet<StepId> alreadyExistingSteps,
        ZoneCollectionId zoneCollectionId,
        Dictionary<StepId, StepDto> allStepCombis);

    /// <summary>
    /// Deletes the listed zones together with the operands that depend on them; pass the list
    /// produced by GetZonesToDelete so that zones still in use are kept.
    /// </summary>
    Task DeleteZonesWithDependencies(ZoneCollectionId zoneCollectionId,
        ZoneOperandCollectionId zoneOperandCollectionId,
        List<ZoneId> zonesToDelete);

    /// <summary>
    /// Cleans up operands for deleted zones
    /// </summary>
    Task HandleDeleteOperandsFromDeleted(
        ZoneOperandCollectionId zoneOperandCollectionId,
        List<ZoneId> deletedZones);

    /// <summary>
    /// Handles deleteing operands which belong to remaining zones (zones still referenced by steps) for steps
    /// </summary>
    Task HandleDeleteOperandsFromRemaining(
        ZoneOperandCollectionId zoneOperandCollectionId,
        List<ZoneId> remaining);

    /// <summary>
    /// Handles deleteing operands which belong to remaining zones (zones still referenced by steps) for steps
    /// </summary>
    /// <param name="zoneOperandCollectionId"></param>
    /// <param name="steps"></param>
    /// <returns></returns>
    Task HandleDeleteOperandsFromRemaining(
        ZoneOperandCollectionId zoneOperandCollectionId,
        List<StepDto> steps);
}
