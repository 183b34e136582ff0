using System;
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Calsavex.Shared.Types.Maybe;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using GarreZa.Property.View.Service;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

/// <summary>
/// Creates the property grid content of an element on a custom page and finds content that is still
/// open with edits. The content id reuses the element's Guid, so each element has at most one
/// content per page; elements without specific settings get the common settings only.
/// </summary>
internal class HmiPropertyHelper
{
    private static readonly PropertyContentTypeId HmiElementContentType = new(Guid.Parse("9a7d4c61-3f2e-4b8a-a1d5-6c0e2f47b913"));

    private readonly PropertyOwnerId _owner;
    private readonly IPropertyGridUiController _propertyGridUiController;
    private readonly IProcessValueConnectionService _processValueService;
    private readonly IImageService _imageService;

    public HmiPropertyHelper(PropertyOwnerId owner, IPropertyGridUiController propertyGridUiController,
        IProcessValueConnectionService processValueService, IImageService imageService)
    {
        _owner = owner;
        _propertyGridUiController = propertyGridUiController;
        _processValueService = processValueService;
        _imageService = imageService;
    }

    /// <summary>
    /// An open content of the same element type is reused; otherwise a new one is made from the
    /// element. The project id is not needed to build it.
    /// </summary>
    internal async Task<IPropertyGridContent> CreatePropertyContent(ProjectConfigurationId projectId, HmiElementDto element, HmiPageId pageId)
    {
        var idSet = PropertyIdSet.Create(_owner, HmiElementContentType, new PropertyContentId(element.Id.Guid));
        if (_propertyGridUiController.Find(_owner, idSet.Id) is { HasValue: true } open)
        {
            if (open.Value is HmiPropertyBaseContent existing && existing.ElementType == element.Type)
            {
                return existing;
            }

            _propertyGridUiController.GetByOwner(_owner).Remove(idSet.Id);
        }

        HmiPropertyBaseContent content = element.Type switch
        {
            ElementType.Button => new HmiPropertyButtonContent(idSet, element.Type, pageId),
            ElementType.CheckBox => new HmiPropertyCheckboxContent(idSet, element.Type, pageId),
            ElementType.Label => new HmiPropertyLabelContent(idSet, element.Type, pageId),
            ElementType.Switch => new HmiPropertySwitchContent(idSet, element.Type, pageId),
            ElementType.Rectangle => new HmiPropertyRectangleContent(idSet, element.Type, pageId),
            ElementType.Triangle => new HmiPropertyTriangleContent(idSet, element.Type, pageId),
            _ => new HmiPropertyEllipseContent(idSet, element.Type, pageId)
        };
        content.SetServices(_processValueService, _imageService);
        await content.InitializeAsync(element);
        return content;
    }

    /// <summary>
    /// The element as its open content holds it, when content of this element type is open.
    /// </summary>
    internal Maybe<HmiElementDto?> FindModifiedPropertyView(HmiElementId elementId, ElementType elementType)
    {
        var open = _propertyGridUiController.Find(_owner, new PropertyContentId(elementId.Guid));
        if (open.HasValue && open.Value is HmiPropertyBaseContent content && content.ElementType == elementType)
        {
            return Maybe.From<HmiElementDto?>(content.GetData());
        }

        return Maybe.Nothing<HmiElementDto?>();
    }
}
