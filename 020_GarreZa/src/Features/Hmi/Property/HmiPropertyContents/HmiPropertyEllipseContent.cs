/*
 * Property content for an ellipse element, which has only the shared fields; Initialize and
 * GetData just copy those in and out of the stored DTO.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal class HmiPropertyEllipseContent : HmiPropertyBaseContent
{
    public HmiPropertyEllipseContent(PropertyIdSet propertyIdSet,  ElementType  elementType, HmiPageId pageId) : base(propertyIdSet, elementType, pageId)
    {
    }

    public override async Task RefreshContent()
    {
        await RefreshCommon();
    }

    internal override HmiElementDto GetData()
    {
        var data = DtoData!;
        // No specific fields are edited here, so SpecificItems stays exactly as in the stored DTO.
        return data with {Name = Name, ZIndex = ZIndex, BackgroundColor =  BackgroundColor, ProcessValue = ProcessValue};
    }

    internal override void Initialize(HmiElementDto dto)
    {
        InitializeCommon(dto);
    }
}
