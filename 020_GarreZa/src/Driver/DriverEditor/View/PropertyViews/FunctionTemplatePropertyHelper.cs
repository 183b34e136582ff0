/*
 * Produces and looks up property grid views for the connection points of one function template.
 * Each point is keyed by an id set built from the owner, the point's type guid and its id guid.
 * CreatePropertyContent reuses a view already registered under that key after updating its name,
 * or else builds a new one from the template's stored copy of the point. FindModifiedData turns a
 * registered view back into a DTO holding the grid's edits.
 */
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.Function;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;

namespace GarreZa.Driver.DriverEditor.View.PropertyViews;

/// <summary>
/// Represents the property helper for a function template.
/// </summary>
internal class FunctionTemplatePropertyHelper : FunctionPropertyHelper
{
    private readonly PropertyOwnerId _owner;
    private readonly IPropertyGridUiController _propertyGridUiController;
    private readonly IFunctionTemplateService _functionTemplateService;
    private readonly IGroupInfoService _groupInfoService;
    private FunctionTemplateId _functionTemplateId;
    private FunctionTemplateCollectionId _functionTemplateCollectionId;
    private readonly GroupInfoCollectionId _groupInfoCollectionId;

    public FunctionTemplatePropertyHelper(PropertyOwnerId owner, FunctionTemplateCollectionId collectionId, FunctionTemplateId functionTemplateId, IPropertyGridUiController propertyGridUiController, IFunctionTemplateService functionTemplateService, GroupInfoCollectionId groupInfoCollectionId, IGroupInfoService groupInfoService)
    {
        _owner = owner;
        _functionTemplateId = functionTemplateId;
        _functionTemplateCollectionId = collectionId;
        _propertyGridUiController = propertyGridUiController;
        _functionTemplateService = functionTemplateService;
        _groupInfoCollectionId = groupInfoCollectionId;
        _groupInfoService = groupInfoService;
    }

    #region Methods
    /// <summary>
    /// Returns Nothing when no view exists for the point, meaning the grid holds no edits for it;
    /// otherwise it returns the view's current data.
    /// </summary>
    internal Maybe<FunctionConnectionPointDefinitionDto> FindModifiedData(FunctionConnectionPointDefinitionDto item)
    {
        var idSet = CreateIdentifier(_owner, item);
        var maybePropertyGridContent = _propertyGridUiController.Find(_owner, idSet.Id);
        if (maybePropertyGridContent.HasNoValue)
        {
            return Maybe.Nothing<FunctionConnectionPointDefinitionDto>();
        }

        return MapData(maybePropertyGridContent.Value);
    }

    private FunctionConnectionPointDefinitionDto MapData(IPropertyGridContent value)
    {
        // This is a direct cast, so content registered under this key that is not a
        // FunctionConnectionPropertyViewBase throws InvalidCastException instead of returning
        // Nothing.
        var functionConnectionPointPropertyViewBase = (FunctionConnectionPropertyViewBase)value;
        return functionConnectionPointPropertyViewBase.GetData();
    }

    internal async Task<IPropertyGridContent> CreatePropertyContent(FunctionConnectionPointDefinitionDto item)
    {
        var idSet = CreateIdentifier(_owner, item);

        var maybePropertyGridContent = _propertyGridUiController.Find(_owner, idSet.Id);
        // An existing view keeps its edited values and only its name is refreshed from the passed
        // item; content of any other type is returned unchanged.
        if (maybePropertyGridContent.HasValue)
        {
            if (maybePropertyGridContent.Value is FunctionConnectionPropertyViewBase view)
            {
                view.Update(item.Name);
            }

            return maybePropertyGridContent.Value;
        }

        return await CreateNewPropertyView(item, idSet);
    }

    private PropertyIdSet CreateIdentifier(PropertyOwnerId owner, FunctionConnectionPointDefinitionDto item)
    {
        return PropertyIdSet.Create(owner, new PropertyContentTypeId(item.Type.Guid), new PropertyContentId(item.Id.Guid));
    }

    private async Task<IPropertyGridContent> CreateNewPropertyView(FunctionConnectionPointDefinitionDto item, PropertyIdSet idSet)
    {
        // The stored version of the point takes precedence over the passed item; the passed item
        // is used only when the template or the point is not stored.
        var tryGetItem = await GetCurrentlyStoredItem(_functionTemplateId, item.Id);
        if (tryGetItem.HasValue)
        {
            item = tryGetItem.Value;
        }

        return await CreateSpecificPropertyContentView(FunctionPointPropertyViewRelevantData.Create(item, _groupInfoCollectionId), idSet, _groupInfoService);
    }

    internal async Task<Maybe<FunctionConnectionPointDefinitionDto>> GetCurrentlyStoredItem(FunctionTemplateId templateId, FunctionConnectionPointId connId)
    {
        // Uses the collection given at construction but the template id passed in. It returns the
        // first connection point whose id matches, and Nothing when the template does not exist or
        // has no such point.
        if (await _functionTemplateService.Exists(_functionTemplateCollectionId, templateId))
        {
            var functionTemplateDto = await _functionTemplateService.Get(_functionTemplateCollectionId, templateId);
            foreach (var fcp in functionTemplateDto.ConnectionPoints)
            {
                if (fcp.Id.Equals(connId))
                {
                    return Maybe.From(fcp);
                }
            }
        }

        return Maybe.Nothing<FunctionConnectionPointDefinitionDto>();
    }
    #endregion Methods
}
