/*
 * Property content for a button element that adds an editable Content text to the shared fields;
 * Initialize reads it from the DTO's specific items, and GetData writes it back into a new
 * specific-items object inside a copy of the stored DTO.
 */
using System.ComponentModel.DataAnnotations;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal class HmiPropertyButtonContent : HmiPropertyBaseContent
{
    private string _content;

    public HmiPropertyButtonContent(PropertyIdSet propertyIdSet,  ElementType  elementType, HmiPageId pageId) : base(propertyIdSet, elementType, pageId)
    {
    }

    /// <summary>
    /// Order 600 places Content after the shared properties, which use 500 to 503.
    /// </summary>
    [Display(Order = 600, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyButtonContent_Content), Description = nameof(HmiPropertyResource.HmiPropertyButtonContent_Content))]
    public string? Content
    {
        get => _content;
        set
        {
            if (string.Equals(_content, value, StringComparison.Ordinal))
            {
                return;
            }

            _content = value;
            OnPropertyChanged();
        }
    }

    public override async Task RefreshContent()
    {
        await RefreshCommon();
    }

    internal override HmiElementDto GetData()
    {
        var data = DtoData!;
        var specificDtoData =  DtoData!.SpecificItems;
        // The new specific-items object is built from the element id and the stored specific
        // items, with Content set from the edited property.
        var specificData = new HmiElementSpecificDto(data.Id, specificDtoData) {Content = this.Content};
        // `with` keeps every DTO field not listed here as it was when InitializeAsync stored it.
        return data with {Name = Name, ZIndex = ZIndex, BackgroundColor =  BackgroundColor, ProcessValue = ProcessValue, SpecificItems = specificData};
    }

    internal override void Initialize(HmiElementDto dto)
    {
        InitializeCommon(dto);

        this.Content = dto.SpecificItems.Content;
    }
}
