/*
 * Builds the property-grid view that matches a connection point's type id. The type is compared
 * against seven well-known ids, and each match leads to a private builder for one view class.
 * Every builder runs the same three steps: construct the view with the id set, hand it the group
 * info service, then await InitializeAsync with the point data. A type with no match throws
 * instead of returning a view.
 */
using GarreZa.Property.View;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Driver.DriverEditor.View.PropertyViews;
using GarreZa.Property.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Service;

namespace GarreZa.Function;

public class FunctionPropertyHelper
{
    internal async Task<IPropertyGridContent> CreateSpecificPropertyContentView(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet propertyIdSet,
        IGroupInfoService groupInfoService)
    {
        // The switch never compares against a constant. Each guard calls Equals against a
        // well-known id, and the first match wins. An unmatched type throws ArgumentException,
        // with the type included in the message.
        switch (item.Data.Type)
        {
            // The pairing is crossed: an In point gets FunctionConnectionPropertyViewOut, and an
            // Out point gets FunctionConnectionPropertyViewIn.
            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.In):
                return await CreateConnectionViewOut(item, propertyIdSet, groupInfoService);

            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.Out):
                return await CreateConnectionViewIn(item, propertyIdSet, groupInfoService);

            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.InOut):
                return await CreateConnectionViewInOut(item, propertyIdSet, groupInfoService);

            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.Parameter):
                return await CreateConnectionViewParameter(item, propertyIdSet, groupInfoService);

            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.Cmz):
                return await CreateConnectionViewCmz(item, propertyIdSet, groupInfoService);

            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.ExternalIo):
                return await CreateConnectionViewExternalIo(item, propertyIdSet, groupInfoService);

            case var _ when item.Data.Type.Equals(WellKnownFunctionConnectionPointTypeId.Local):
                return await CreateConnectionViewLocal(item, propertyIdSet, groupInfoService);

            default:
                throw new ArgumentException($"Cannot {nameof(CreateSpecificPropertyContentView)} for {item.Data.Type}");
        }
    }

    /// <summary>
    /// The view is returned only after InitializeAsync completes, so callers receive it with
    /// services already set and data already loaded. The six builders below follow the same order.
    /// </summary>
    private async Task<IPropertyGridContent> CreateConnectionViewIn(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewIn(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }

    private async Task<IPropertyGridContent> CreateConnectionViewOut(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewOut(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }

    private async Task<IPropertyGridContent> CreateConnectionViewInOut(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewInOut(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }

    private async Task<IPropertyGridContent> CreateConnectionViewParameter(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewParameter(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }

    private async Task<IPropertyGridContent> CreateConnectionViewCmz(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewCmz(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }

    private async Task<IPropertyGridContent> CreateConnectionViewExternalIo(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewExternalIo(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }

    private async Task<IPropertyGridContent> CreateConnectionViewLocal(
        FunctionPointPropertyViewRelevantData item,
        PropertyIdSet idset,
        IGroupInfoService groupInfoService)
    {
        var response = new FunctionConnectionPropertyViewLocal(idset);
        response.SetServices(groupInfoService);
        await response.InitializeAsync(item);
        return response;
    }
}
