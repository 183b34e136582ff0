/*
 * Deletes a hardware zone or a sequence project item together with the collections it owns, then
 * unlinks it from its parent record. DeleteProjectItemWithDependencies chooses the path from the
 * item's type id. A hardware zone cascades through its CMZ collections, its parameter collections
 * and every sequence it lists, and is then removed from its plant. A sequence deletes each owned
 * collection and its logic diagram, and is then removed from the hardware zone that lists it.
 * Parents are rewritten as `with` copies carrying a filtered id list, and every step is awaited in
 * turn, so an exception stops the cascade and leaves earlier deletions in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Model.Service;
using Calsavex.AppFactory;
using GarreZa.Project.Model.Services;
using ISequenceInfoService = Bridelor.Project.Model.Service.ISequenceInfoService;

namespace GarreZa.Project.Service;

internal class ProjectItemRemoveHelperService : IProjectItemRemoveHelperService, ISharedService
{
    private readonly IHardwareZoneInfoService _hardwareZoneInfoService;
    private readonly IGenerationsSettingsService _generationsSettingsService;
    private readonly ICmzService _cmzService;
    private readonly INotesService _notesService;
    private readonly IHmiInfoService _hmiInfoService;
    private readonly ITargetSystemInfoService _targetSystemInfoService;
    private readonly IPlantInfoService _plantInfoService;
    private readonly ISequenceInfoService _sequenceInfoService;
    private readonly ILogicDiagramService _logicDiagramService;
    private readonly IZoneOperandService _zoneOperandService;
    private readonly IZoneService _zoneService;
    private readonly IStepService _stepService;
    private readonly IParameterService _parameterService;
    private readonly IParameterListService _parameterListService;
    /// <summary>
    /// Handles function instance collections. It is used only to delete a sequence's
    /// FunctionInstanceCollectionId.
    /// </summary>
    private readonly IFunctionInstanceService _driverInstanceService;
    private readonly IZoneInterlockService _zoneInterlockService;
    private readonly ILocalizationService _localizationService;
    private readonly IImageService _imageService;
    private readonly IFunctionCompositionInstanceService _functionCompositionInstanceService;

    public ProjectItemRemoveHelperService(
        IHardwareZoneInfoService hardwareZoneInfoService, IGenerationsSettingsService generationsSettingsService,
        ICmzService cmzService,
        INotesService notesService,
        IHmiInfoService hmiInfoService, ITargetSystemInfoService targetSystemInfoService, IPlantInfoService plantInfoService, ISequenceInfoService sequenceInfoService,
        ILogicDiagramService logicDiagramService, IZoneOperandService zoneOperandService, IZoneService zoneService, IStepService stepService, IParameterService parameterService,
        IParameterListService parameterListService, IFunctionInstanceService driverInstanceService, IZoneInterlockService zoneInterlockService,
        ILocalizationService localizationService, IImageService imageService, IFunctionCompositionInstanceService functionCompositionInstanceService)
    {
        _hardwareZoneInfoService = hardwareZoneInfoService;
        _generationsSettingsService = generationsSettingsService;
        _cmzService = cmzService;
        _notesService = notesService;
        _hmiInfoService = hmiInfoService;
        _targetSystemInfoService = targetSystemInfoService;
        _plantInfoService = plantInfoService;
        _sequenceInfoService = sequenceInfoService;
        _logicDiagramService = logicDiagramService;
        _zoneOperandService = zoneOperandService;
        _zoneService = zoneService;
        _stepService = stepService;
        _parameterService = parameterService;
        _parameterListService = parameterListService;
        _driverInstanceService = driverInstanceService;
        _zoneInterlockService = zoneInterlockService;
        _localizationService = localizationService;
        _imageService = imageService;
        _functionCompositionInstanceService = functionCompositionInstanceService;
    }

    public async Task<bool> DeleteProjectItemWithDependencies(ProjectConfigurationNodeDto projectConfigurationNodeDto)
    {
        // Type ids are compared with Equals against the well-known ids, so only these two item
        // types get a dependency-aware delete.
        if (projectConfigurationNodeDto.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HwZoneInfo))
        {
            await DeleteHWZoneWithDependencies(projectConfigurationNodeDto);
            return true;
        }
        
        if (projectConfigurationNodeDto.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.SequenceInfo))
        {
            await DeleteSequenceWithDependencies(projectConfigurationNodeDto);
            return true;
        }

        // Any other item type returns false without reading or deleting anything.
        return false;
    }

    private async Task DeleteSequenceWithDependencies(ProjectConfigurationNodeDto projectConfigurationNodeDto)
    {
        var id= GetInstanceId(projectConfigurationNodeDto);
        var sequenceId = new SequenceId(id);
        // The sequence and its collections are deleted first, and only then is its id removed from
        // the owning hardware zone.
        await DeleteSequenceWithDependencies(sequenceId);

        await DeleteInHwzInfoInfo(sequenceId);
    }

    private async Task DeleteInHwzInfoInfo(SequenceId id)
    {
        var findresult = await FindHwzInfoInfo(id);
        // A null result means no hardware zone lists this sequence, so there is no parent to
        // update.
        if (findresult != null)
        {
            var item = await _hardwareZoneInfoService.Get(findresult.Value);

            // The id list is copied and filtered, and the DTO is replaced through `with` rather
            // than changed in place. RemoveAll drops every match, so [A, S, B, S] becomes [A, B]
            // for sequence S.
            var ids = item.SequenceIds.ToList();
            ids.RemoveAll(seq => seq.Equals(id));
            var mutated = item with { SequenceIds = ids };
            await _hardwareZoneInfoService.Update(mutated);
        }
    }

    /// <summary>
    /// Scans every hardware zone in order and returns the first one whose SequenceIds contains the
    /// sequence. Only that zone is updated even if others also list it.
    /// </summary>
    private async Task<HardwareZoneId?> FindHwzInfoInfo(SequenceId id)
    {
        var hardwareZoneInfoDtos = await _hardwareZoneInfoService.GetAll();
        foreach (var hardwareZoneInfoDto in hardwareZoneInfoDtos)
        {
            if (hardwareZoneInfoDto.SequenceIds.Any(seq=>seq.Equals(id)))
                return hardwareZoneInfoDto.Id;
        }

        return null;
    }

    /// <summary>
    /// Children go first (CMZ collections, parameter collections, sequences with their own
    /// cascades), then the plant link, and the zone record is deleted last.
    /// </summary>
    private async Task DeleteHWZoneWithDependencies(ProjectConfigurationNodeDto projectConfigurationNodeDto)
    {
        var instanceId = GetInstanceId(projectConfigurationNodeDto);

        var id = new HardwareZoneId(instanceId);

        var item = await _hardwareZoneInfoService.Get(id);
        foreach (var cmzCollectionId in item.CmzCollectionIds)
        {
            await DeleteCmzCollection(cmzCollectionId);
        }

        foreach (ParameterCollectionId parameterCollectionId in item.ParameterCollectionIds)
        {
            await DeleteParameterCollection(parameterCollectionId);
        }

        foreach (var sequenceId in item.SequenceIds)
        {
            // The id-based overload is called here, so a sequence is not unlinked from this zone
            // one by one. The whole zone record is deleted afterwards anyway.
            await DeleteSequenceWithDependencies(sequenceId);
        }

        // FindParent throws when no plant lists this zone. In that case the children are already
        // gone but the zone record is not deleted.
        await DeleteInPlantInfo(id);
        await _hardwareZoneInfoService.Delete(item.Id);
    }

    private async Task DeleteInPlantInfo(HardwareZoneId id)
    {
        var plant = await FindParent(id);
        // Same copy-filter-`with` pattern as for sequences. Every occurrence of the zone id is
        // removed from the plant's HwZoneIds.
        var hardwareZoneIds = plant.HwZoneIds.ToList();
        hardwareZoneIds.RemoveAll(hwzid => hwzid.Equals(id));
        var mutated = plant with { HwZoneIds = hardwareZoneIds };
        await _plantInfoService.Update(mutated);
    }

    /// <summary>
    /// Walks every plant and every zone id in it and returns the first plant that contains the id.
    /// It throws ArgumentException instead of returning null.
    /// </summary>
    private async Task<PlantInfoDto> FindParent(HardwareZoneId id)
    {
        IReadOnlyCollection<PlantInfoDto> plants = await _plantInfoService.GetAll();
        foreach (var plantInfoDto in plants)
        {
            foreach (var hardwareZoneId in plantInfoDto.HwZoneIds)
            {
                if (hardwareZoneId.Equals(id))
                    return plantInfoDto;
            }
        }

        throw new ArgumentException("Cannot find plant by HardwareZoneId = " + id);
    }

    private async Task DeleteParameterCollection(ParameterCollectionId id)
    {
        await _parameterService.Delete(id);
    }

    private async Task DeleteCmzCollection(CmzCollectionId id)
    {
        await _cmzService.Delete(id);
    }

    /// <summary>
    /// The sequence record is read once and deleted last, so all of its collection ids stay
    /// available while each owned collection is deleted in turn.
    /// </summary>
    private async Task DeleteSequenceWithDependencies(SequenceId id)
    {
        var item = await _sequenceInfoService.Get(id);

        await DeleteCmzCollection(item.CmzCollectionId);
        await DeleteParameterCollection(item.ParameterCollectionId);
        await DeleteParameterListCollection(item.ParameterListCollectionId);
        await DeleteZoneOperandCollection(item.ZoneOperandCollectionId);
        await DeleteStepCollection(item.StepCollectionId);
        await DeleteLogicDiagram(item.LogicDiagramId);    
        await DeleteDriverInstanceCollection(item.FunctionInstanceCollectionId);
        await DeleteInterlockCollection(item.InterlockCollectionId);
        await DeleteZoneCollection(item.ZoneCollectionId);
        await DeleteFunctionCompositionInstanceCollection(item.FunctionCompositionInstanceCollectionId);
        await _sequenceInfoService.Delete(item.Id);
    }

    private async Task DeleteFunctionCompositionInstanceCollection(FunctionCompositionInstanceCollectionId id)
    {
        await _functionCompositionInstanceService.Delete(id);
    }

    private async Task DeleteZoneCollection(ZoneCollectionId id)
    {
        await _zoneService.Delete(id);
    }

    private async Task DeleteInterlockCollection(ZoneInterlockCollectionId id)
    {
        await _zoneInterlockService.Delete(id);
    }

    private async Task DeleteDriverInstanceCollection(FunctionInstanceCollectionId id)
    {
        await _driverInstanceService.Delete(id);
    }

    /// <summary>
    /// The diagram is loaded first and deleted through the id on the loaded DTO rather than the id
    /// passed in.
    /// </summary>
    private async Task DeleteLogicDiagram(LogicDiagramId id)
    {
        var logicDiagramDto = await _logicDiagramService.Get(id);

        await _logicDiagramService.Delete(logicDiagramDto.Id);
    }

    private async Task DeleteStepCollection(StepCollectionId id)
    {
        await _stepService.Delete(id);
    }

    private async Task DeleteZoneOperandCollection(ZoneOperandCollectionId id)
    {
        await _zoneOperandService.Delete(id);
    }

    private async Task DeleteParameterListCollection(ParameterListCollectionId id)
    {
        await _parameterListService.Delete(id);
    }

    /// <summary>
    /// The same Guid from the node's ItemInfo.InstanceId is wrapped as either a HardwareZoneId or a
    /// SequenceId, depending on the item type.
    /// </summary>
    private Guid GetInstanceId(ProjectConfigurationNodeDto projectConfigurationNodeDto)
    {
        return projectConfigurationNodeDto.ItemInfo.InstanceId.Guid;
    }
}
