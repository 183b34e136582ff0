using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Property.Model;
using GarreZa.Property.View.Service;

namespace GarreZa.Tests;

/// <summary>
/// The logic diagram's step property panels, looked up for the steps placed on the diagram.
/// </summary>
public class LogicDiagramTests
{
    [Theory]
    [InlineData(StepType.CrossSequenceSender)]
    [InlineData(StepType.CrossSequenceReceiver)]
    public void CrossSequenceStep_FromTheMenu_HasNoEditedPanelYet(StepType stepType)
    {
        var helper = new LogicDiagramPropertyViewHelper(new PropertyOwnerId(Guid.NewGuid()), default, default, default,
            new PropertyGridUiController(null!), null!, null!, null!, null!);

        Assert.False(helper.FindModifiedPropertyView(new StepId(Guid.NewGuid()), stepType).HasValue);
    }
}
