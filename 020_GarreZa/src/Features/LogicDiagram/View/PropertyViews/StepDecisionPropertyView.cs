/*
 * Property view for a decision step that adds no editable fields of its own. Initialisation and
 * refresh are left to the base view, and GetData returns the base data with its specific info
 * rebuilt from the current one.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class StepDecisionPropertyView : StepPropertyBaseView
{


    public StepDecisionPropertyView(PropertyIdSet propertyIdSet, StepType stepType) : base(propertyIdSet, stepType)
    {
    }



    internal override async Task InitializeAsync(StepDto dto)
    {
        InitializeCommon(dto);
    }

  

    public override async Task RefreshContent()
    {
        await RefreshCommon();
    }



    internal override StepDto GetData()
    {
        var baseData = GetCurrentData();
        var baseSpecificInfo = baseData.SpecificInfo;
        // The returned data holds a new specific-info object, not the one that came from
        // GetCurrentData.
        var specificInfo = new StepSpecificInfoDto(baseSpecificInfo.StepId, baseSpecificInfo.StepType, baseSpecificInfo);
        var data = baseData with
        {
            SpecificInfo = specificInfo
        };
        return data;
    }




}
