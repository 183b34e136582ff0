/*
 * Shows a cross-sequence receiver getter step using only the shared base fields. Initialization
 * and refresh delegate to the base helpers, and reading data back rebuilds the specific info from
 * the current values.
 */
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class StepCsReceiverGetterPropertyView : StepPropertyBaseView
{
    public StepCsReceiverGetterPropertyView(PropertyIdSet propertyIdSet, StepType stepType):
        base(propertyIdSet,stepType)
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
        var step = GetCurrentData();
        StepSpecificInfoDto current = step.SpecificInfo;

        // The rebuilt info uses only the current StepId, StepType and info, so this view adds no
        // settings of its own.
        StepSpecificInfoDto infoDto = new StepSpecificInfoDto(current.StepId, current.StepType, current) ;
        return step with { SpecificInfo = infoDto };
    }
}
