/*
 * Edit content for a triangle element, which has no properties of its own. GetData copies the
 * common values into a copy of DtoData and keeps its SpecificItems as they were. Initialize and
 * RefreshContent only call the base helpers.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal class HmiPropertyTriangleContent : HmiPropertyBaseContent
{
  public HmiPropertyTriangleContent(PropertyIdSet propertyIdSet, ElementType elementType, HmiPageId pageId) :
    base(propertyIdSet, elementType, pageId)
  {
  }

  public override async Task RefreshContent()
  {
    await RefreshCommon();
  }
  
  internal override HmiElementDto GetData()
  {
    // Name, ZIndex, BackgroundColor and ProcessValue replace the stored values. All other DTO
    // members are kept.
    var result = DtoData with
    {
      Name            = Name,
      ZIndex          = ZIndex,
      BackgroundColor = BackgroundColor,
      ProcessValue    = ProcessValue,
    };

    return result;
  }

  internal override void Initialize(HmiElementDto dto)
  {
    InitializeCommon(dto);
  }
}
