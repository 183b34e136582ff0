/*
 * Saves an edited logic diagram together with the step and zone data of its parent sequence, and
 * reads diagrams back. Store first writes the diagram content, then finds the parent sequence and
 * the steps the property view helper already knows, and passes them to StoreInternal.
 * StoreInternal merges the diagram's steps with the saved step collection and finds the removed
 * system-zone steps. It then rebuilds the linked zones and operands, deletes orphaned zones and
 * their dependencies, writes the step collection and prunes operands. All persistence goes through
 * the injected services.
 */
using Calsavex.AppFactory;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Common.Service;
using GarreZa.Features.LogicDiagram.View.PropertyViews;

namespace GarreZa.Features.LogicDiagram.View;

/// <summary>
/// Provides methods for storing and retrieving logic diagram layers associated with PLC sequences.
/// </summary>
/// <remarks>This service supports updating and loading modified logic diagram layers, ensuring that all related
/// PLC dependencies are kept consistent. Instances are typically obtained through dependency injection and used as
/// part of PLC sequence editing workflows within the application.</remarks>
internal class LogicLayerStorageService : ILogicLayerStorageService, IUIController
{
    private readonly ILogicDiagramService _logicDiagramService;
    private readonly IStepService _stepService;
    private readonly IZoneService _zoneService;
    private readonly IZoneOperandService _zoneOperandService;
    private readonly ISequenceInfoService _sequenceInfoService;
    private readonly IRelatedSequenceItemsService _relatedSequenceItemsService;

    public LogicLayerStorageService(ILogicDiagramService logicDiagramService, IStepService stepService, IZoneService zoneService, IZoneOperandService zoneOperandService, ISequenceInfoService sequenceInfoService, IRelatedSequenceItemsService relatedSequenceItemsService)
    {
        _logicDiagramService = logicDiagramService;
        _stepService = stepService;
        _zoneService = zoneService;
        _zoneOperandService = zoneOperandService;
        _sequenceInfoService = sequenceInfoService;
        _relatedSequenceItemsService = relatedSequenceItemsService;
    }

    /// <inheritdoc/>
    public async Task<LogicDiagramDto> Get(LogicDiagramId id)
    {
        return await _logicDiagramService.Get(id);
    }

    /// <inheritdoc/>
    public async Task<bool> Store(LogicDiagramDto diagram, LogicDiagramPropertyViewHelper propertyViewHelper)
    {
        var diagramId = diagram.Id;
        // The diagram is written before the parent sequence is checked, so a missing sequence
        // throws only after the diagram content has already been updated.
        await UpdateDiagramValues(diagramId, diagram);

        var accordingSequenceMb = await _sequenceInfoService.Find(diagramId);
        if (accordingSequenceMb.HasNoValue) // this should never happen
        {
            throw new ArgumentException($"Parent sequence must exist for logic diagram with id '{diagramId}'.");
        }

        // These looked-up steps are combined with the diagram's own steps in StoreInternal before
        // anything is merged with the saved collection.
        var existingSteps = await propertyViewHelper.FindExisting(diagram.Steps);
        return await StoreInternal(accordingSequenceMb.Value, diagram, existingSteps);
    }

    /// <remarks>
    /// Internal, second store functionality is intended for testing purposes to support dependency injection.
    /// </remarks>
    internal async Task<bool> StoreInternal(SequenceInfoDto sequenceInfoDto, LogicDiagramDto diagram, Dictionary<StepId, StepDto> existingSteps)
    {
        var stepCollectionId = sequenceInfoDto.StepCollectionId;
        var savedStepCollection = await _stepService.Get(stepCollectionId);

        var diagramWithExistingSteps = StepModificationHelper.CombineDiagramWithExisting(diagram, existingSteps);
        // The merge with the saved collection keeps deleted steps visible, so the zone lookups
        // below can still resolve zones that deleted steps referenced.
        var allStepsIncludingDeleted = StepModificationHelper.Merge(savedStepCollection, diagramWithExistingSteps.CombinedSteps);
        (var _, var removedSystemZoneSteps) = StepModificationHelper.GetSystemZoneRelevantSteps(savedStepCollection, diagramWithExistingSteps.CombinedSteps);

        // Zones to delete come from the removed system-zone steps, checked against the merged step
        // set that still includes deleted steps.
        var zonesToDelete = await _relatedSequenceItemsService.GetZonesToDelete(removedSystemZoneSteps, sequenceInfoDto.ZoneCollectionId, allStepsIncludingDeleted);

        // The removed system-zone steps are passed as the builder's remainingSteps argument.
        var correctedZones = await HandleLinkedZones(removedSystemZoneSteps, sequenceInfoDto.ZoneCollectionId, sequenceInfoDto.ZoneOperandCollectionId, allStepsIncludingDeleted);

        // Zones marked for deletion are taken out of the rebuilt collection before it is saved, so
        // the saved collection matches the dependency deletion that follows.
        var correctedZoneCollection = ZoneHelper.Delete(correctedZones.ModifiedZones, zonesToDelete);
        await _zoneService.Update(correctedZoneCollection);
        await _zoneOperandService.Update(correctedZones.ModifiedZoneOperands);

        // this must be done at the end because dependencies must be deleted first
        await _relatedSequenceItemsService.DeleteZonesWithDependencies(sequenceInfoDto.ZoneCollectionId, sequenceInfoDto.ZoneOperandCollectionId, zonesToDelete);

        // The record copy keeps the saved collection's other members but replaces Steps and
        // DiagramRelations with the combined view, so steps found only in the saved collection are
        // dropped from the stored list.
        var modifiedStepCollection = savedStepCollection with { Steps = diagramWithExistingSteps.CombinedSteps.Values.ToList(), DiagramRelations = diagramWithExistingSteps.DiagramStepRelations.Values.ToList() };
        await _stepService.Update(modifiedStepCollection);

        // This runs after the step update and receives only the combined steps, so operand cleanup
        // works against the steps that remain.
        await _relatedSequenceItemsService.HandleDeleteOperandsFromRemaining(sequenceInfoDto.ZoneOperandCollectionId, diagramWithExistingSteps.CombinedSteps.Values.ToList());

        // Every path that completes returns true; failures surface as exceptions from the services
        // or helpers.
        return true;
    }

    /// <summary>
    /// Loads the current zones and operands, gives them to a SystemZonesBuilder over all merged
    /// steps, and returns the corrected zones and operands built for the given step set.
    /// </summary>
    private async Task<SystemZoneResult> HandleLinkedZones(HashSet<StepId> remainingSteps, ZoneCollectionId zoneCollectionId, ZoneOperandCollectionId zoneOperandCollectionId, Dictionary<StepId, StepDto> allSteps)
    {
        var zoneCollection = await _zoneService.Get(zoneCollectionId);
        var zoneOperandCollection = await _zoneOperandService.Get(zoneOperandCollectionId);

        var zoneReconstructionHelper = SystemZonesBuilder.Create(allSteps);
        zoneReconstructionHelper.SetOldZones(zoneCollection);
        zoneReconstructionHelper.SetOldOperands(zoneOperandCollection);
        return zoneReconstructionHelper.Build(remainingSteps);
    }

    /// <summary>
    /// Reloads the stored diagram and writes the incoming content with the stored Id, Name and
    /// Description, so Store never changes these three values.
    /// </summary>
    private async Task UpdateDiagramValues(LogicDiagramId id, LogicDiagramDto contentAsDto)
    {
        var dto = await _logicDiagramService.Get(id);
        var basicDto = contentAsDto with
        {
            Id = dto.Id, Name = dto.Name, Description = dto.Description
        };

        await _logicDiagramService.Update(basicDto);
    }
}
