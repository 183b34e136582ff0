/*
 * Supplies property-grid views for the connection points of one function composition. A view
 * already registered with the grid controller is reused, and a new one is built only when none
 * exists. Every view is keyed by a PropertyIdSet made from the owner, the point's type Guid and
 * the point's id Guid, so finding and creating use the same key. FindModifiedData reads the edited
 * data back out of an existing view. CreatePropertyContent either refreshes a found view's name or
 * loads the stored point through the composition service and passes it to the base class, which
 * builds a view for the point's type.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Driver.DriverEditor.View.PropertyViews;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.WellKnownIds;

namespace GarreZa.Function;

internal class FunctionCompositionPropertyHelper
    : FunctionPropertyHelper
{
    private readonly PropertyOwnerId _owner;
    private readonly IPropertyGridUiController _propertyGridUiController;
    private readonly IFunctionCompositionService _functionTemplateService;
    private readonly IGroupInfoService _groupInfoService;
    private FunctionCompositionId _functionTemplateId;
    private FunctionCompositionCollectionId _functionTemplateCollectionId;
    private readonly GroupInfoCollectionId _groupInfoCollectionId;

    public FunctionCompositionPropertyHelper(
        PropertyOwnerId owner,
        FunctionCompositionCollectionId collectionId,
        FunctionCompositionId functionTemplateId,
        IPropertyGridUiController propertyGridUiController,
        IFunctionCompositionService functionTemplateService,
        GroupInfoCollectionId groupInfoCollectionId,
        IGroupInfoService groupInfoService)
    {
        _owner = owner;
        _functionTemplateId = functionTemplateId;
        _functionTemplateCollectionId = collectionId;
        _propertyGridUiController = propertyGridUiController;
        _functionTemplateService = functionTemplateService;
        _groupInfoCollectionId = groupInfoCollectionId;
        _groupInfoService = groupInfoService;
    }

    /// <summary>
    /// Returns Nothing when the grid controller holds no view under this point's key, and otherwise
    /// the data currently held by that view.
    /// </summary>
    internal Maybe<FunctionConnectionPointDefinitionDto> FindModifiedData(
        FunctionConnectionPointDefinitionDto item)
    {
        var idSet = CreateIdentifier(_owner, item);
        var view = _propertyGridUiController.Find(_owner, idSet.Id);
        if (view.HasNoValue)
        {
            return Maybe.Nothing<FunctionConnectionPointDefinitionDto>();
        }

        return MapData(view.Value);
    }

    private FunctionConnectionPointDefinitionDto MapData(IPropertyGridContent value)
    {
        // The cast requires every view registered under a connection-point key to derive from
        // FunctionConnectionPropertyViewBase; any other content throws InvalidCastException here.
        var result = (FunctionConnectionPropertyViewBase)value;
        return result.GetData();
    }

    internal async Task<IPropertyGridContent> CreatePropertyContent(
        FunctionConnectionPointDefinitionDto item)
    {
        var idSet = CreateIdentifier(
            _owner,
            item);

        var maybePropertyGridContent = _propertyGridUiController.Find(
            _owner,
            idSet.Id);

        // For an existing view only the name is pushed in; other fields of item are not applied.
        // Content of another view type is returned unchanged.
        if (maybePropertyGridContent.HasValue)
        {
            if (maybePropertyGridContent.Value is FunctionConnectionPropertyViewBase specificView)
            {
                specificView.Update(item.Name);
            }

            return maybePropertyGridContent.Value;
        }

        return await CreateNewPropertyView(
            item,
            idSet);
    }

    /// <summary>
    /// The same owner and the same item type and id always give the same key, so Find in both
    /// public methods locates the views created through this key.
    /// </summary>
    private PropertyIdSet CreateIdentifier(
        PropertyOwnerId owner,
        FunctionConnectionPointDefinitionDto item)
    {
        return PropertyIdSet.Create(
            owner,
            new PropertyContentTypeId(
                item.Type.Guid),
            new PropertyContentId(
                item.Id.Guid));
    }

    private async Task<IPropertyGridContent> CreateNewPropertyView(
        FunctionConnectionPointDefinitionDto item,
        PropertyIdSet idSet)
    {
        // Attention: needs to be async and therefore must be here!!!
        var currentlyStoredValues = await GetCurrentlyStoredItem(_functionTemplateId, item.Id);
        // When the stored composition already holds a point with this id, the stored point
        // replaces the passed-in item completely. Otherwise, as for a point not yet stored, the
        // item is used as given.
        if (currentlyStoredValues.HasValue)
        {
            item = currentlyStoredValues.Value;
        }

        return await CreateSpecificPropertyContentView(
            FunctionPointPropertyViewRelevantData.Create(item, _groupInfoCollectionId),
            idSet,
            _groupInfoService);
    }

    /// <summary>
    /// Scans ConnectionPoints in order and returns the first point whose id equals connId. Returns
    /// Nothing when the composition does not exist in the collection or holds no such point. The
    /// collection always comes from the field, while the composition id comes from the argument.
    /// </summary>
    internal async Task<Maybe<FunctionConnectionPointDefinitionDto>> GetCurrentlyStoredItem(
        FunctionCompositionId templateId,
        FunctionConnectionPointId connId)
    {
        if (await _functionTemplateService.Exists(_functionTemplateCollectionId, templateId))
        {
            // Check is required, as this is also called when adding a new point
            // but the complete group does not have been added to the project
            var template = await _functionTemplateService.Get(_functionTemplateCollectionId, templateId);
            foreach (var conn in template.ConnectionPoints)
            {
                if (conn.Id.Equals(connId))
                {
                    return Maybe.From<FunctionConnectionPointDefinitionDto>(conn);
                }
            }
        }

        return Maybe.Nothing<FunctionConnectionPointDefinitionDto>();
    }
}
