/*
 * Builds and reuses property panels for system-layer zones in the property grid, each registered
 * under an id made from the owner, a content type chosen by zone type, and the zone's Guid.
 * CreatePropertyContent reuses a registered panel of the same zone type. Otherwise it replaces the
 * panel with a new one, initialized from the stored zone, or from the table column when no stored
 * zone of that type exists. FindModifiedPropertyView reads the current, possibly unsaved data back
 * from a registered panel, and Cleanup drops every panel of the owner.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Features.SystemLayer.View.Property;
using GarreZa.Project.Service;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using GarreZaStyling.Service;

namespace GarreZa.Features.SystemLayer.View;

/// <summary>
/// Opens the property panel of a zone of the system layer and finds the edits that open panels
/// hold but that are not stored yet.
/// </summary>
internal class SystemLayerPropertyViewHelper
{
    /// <summary>
    /// Undefined falls back to the input panel's content type. A zone type missing from this map
    /// makes CreateIdentifier throw KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<ZoneType, PropertyContentTypeId> s_contentTypeIds = new()
    {
        { ZoneType.In, WellKnownPropertyViewTypes.ZoneIn },
        { ZoneType.InOut, WellKnownPropertyViewTypes.ZoneInOut },
        { ZoneType.Out, WellKnownPropertyViewTypes.ZoneOut },
        { ZoneType.MemorySet, WellKnownPropertyViewTypes.ZoneMemorySet },
        { ZoneType.MemoryReset, WellKnownPropertyViewTypes.ZoneMemoryReset },
        { ZoneType.InputInverted, WellKnownPropertyViewTypes.ZoneInputInverted },
        { ZoneType.Undefined, WellKnownPropertyViewTypes.ZoneIn }
    };

    private readonly PropertyOwnerId _owner;
    private readonly ZoneCollectionId _zoneCollectionId;
    private readonly ParameterCollectionId _parameterCollectionId;
    private readonly GroupInfoCollectionId _groupInfoCollectionId;
    private readonly IPropertyGridUiController _propertyGridUiController;
    private readonly IZoneService _zoneService;
    private readonly IGroupInfoService _groupInfoService;
    private readonly IParameterService _parameterService;
    private readonly IStudioStyleService _styleService;
    private readonly ISequenceInfoService _sequenceInfoService;

    public SystemLayerPropertyViewHelper(PropertyOwnerId owner, ZoneCollectionId zoneCollectionId, ParameterCollectionId parameterCollectionId,
        GroupInfoCollectionId groupInfoCollectionId, IPropertyGridUiController propertyGridUiController, IZoneService zoneService,
        IGroupInfoService groupInfoService, IParameterService parameterService, IStudioStyleService styleService,
        ISequenceInfoService sequenceInfoService, IProjectVariableService projectVariableService)
    {
        _owner = owner;
        _zoneCollectionId = zoneCollectionId;
        _parameterCollectionId = parameterCollectionId;
        _groupInfoCollectionId = groupInfoCollectionId;
        _propertyGridUiController = propertyGridUiController;
        _zoneService = zoneService;
        _groupInfoService = groupInfoService;
        _parameterService = parameterService;
        _styleService = styleService;
        _sequenceInfoService = sequenceInfoService;
    }

    /// <summary>
    /// An open panel of the zone is updated and shown again; otherwise a panel is built from the
    /// stored zone, or from the column when the zone is not stored yet.
    /// </summary>
    internal async Task<ZonePropertyBaseView> CreatePropertyContent(ZoneInfo zoneInfo, IReadOnlyList<ZoneInfo> zoneInfos,
        IReadOnlyList<FunctionTemplateDto> functionLiteTemplates, IReadOnlyList<ProjectVariableDescription> projectVariables)
    {
        var idSet = CreateIdentifier(zoneInfo.ZoneId, zoneInfo.Type);
        // The id already depends on the zone type; the extra type check only reuses a found panel
        // if it was built for the same type.
        if (_propertyGridUiController.Find(_owner, idSet.Id) is { HasValue: true } found && found.Value is ZonePropertyBaseView existing && existing.ZoneType == zoneInfo.Type)
        {
            existing.UpdateData(zoneInfos, functionLiteTemplates, projectVariables);
            return existing;
        }

        // Whatever is still registered under this id is removed before a new panel is built for
        // it.
        _propertyGridUiController.GetByOwner(_owner).Remove(idSet.Id);
        var stored = await GetCurrentlyStoredZoneCombination(zoneInfo.ZoneId);
        // A stored zone whose type differs from the column's is ignored. For example, if a zone
        // changed in the table from In to Out, the column is converted instead and gets new-zone
        // defaults.
        var zone = stored.HasValue && stored.Value.ZoneType == zoneInfo.Type ? stored.Value : ZoneValueHelper.Convert(zoneInfo);
        // InputInverted and Undefined fall to the default branch and are built as input views.
        ZonePropertyBaseView view = zoneInfo.Type switch
        {
            ZoneType.InOut => new ZoneInOutPropertyView(idSet, zoneInfo.Type),
            ZoneType.Out => new ZoneOutPropertyView(idSet, zoneInfo.Type),
            ZoneType.MemorySet => new ZoneMemSetPropertyView(idSet, zoneInfo.Type),
            ZoneType.MemoryReset => new ZoneMemResetPropertyView(idSet, zoneInfo.Type),
            _ => new ZoneInPropertyView(idSet, zoneInfo.Type)
        };
        view.SetServices(_groupInfoService, _parameterService, _styleService);
        // Sequence info is looked up for the whole zone collection, not for the single zone.
        var sequenceInfo = await _sequenceInfoService.Find(_zoneCollectionId);
        await view.InitializeAsync(ZonePropertyRelevantData.Create(zone, _parameterCollectionId, _groupInfoCollectionId, zoneInfos,
            functionLiteTemplates, projectVariables, sequenceInfo));
        return view;
    }

    /// <summary>
    /// Exists is checked first, so a zone that is not stored yet yields Nothing instead of a Get
    /// call.
    /// </summary>
    internal async Task<Maybe<ZoneDto>> GetCurrentlyStoredZoneCombination(ZoneId zoneId) =>
        await _zoneService.Exists(_zoneCollectionId, zoneId)
            ? Maybe.From(await _zoneService.Get(_zoneCollectionId, zoneId))
            : Maybe.Nothing<ZoneDto>();

    /// <summary>
    /// The edits of an open panel of the zone; a panel built for another zone type does not count.
    /// </summary>
    internal Maybe<ZoneDto> FindModifiedPropertyView(ZoneId zoneId, ZoneType zoneType)
    {
        // Uses the same id as CreatePropertyContent, so only a panel built for this zone and type
        // is found; GetData returns that panel's current edits.
        var content = _propertyGridUiController.Find(_owner, CreateIdentifier(zoneId, zoneType).Id);
        return content.HasValue && content.Value is ZonePropertyBaseView view && view.ZoneType == zoneType
            ? Maybe.From(view.GetData())
            : Maybe.Nothing<ZoneDto>();
    }

    /// <summary>
    /// Removes all panels of this owner; later calls to CreatePropertyContent build fresh ones.
    /// </summary>
    internal void Cleanup() => _propertyGridUiController.ClearByOwner(_owner);

    /// <summary>
    /// The content id is the zone's own Guid, combined with the owner and the type-specific content
    /// type.
    /// </summary>
    private PropertyIdSet CreateIdentifier(ZoneId zoneId, ZoneType zoneType) =>
        PropertyIdSet.Create(_owner, s_contentTypeIds[zoneType], new PropertyContentId(zoneId.Guid));
}
