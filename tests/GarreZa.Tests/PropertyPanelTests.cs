/*
 * Covers two things: the well-known property view types must hold distinct content type ids, and
 * the logic diagram helper must report no modified panel for a new cross-sequence step.
 */
using System.Reflection;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Features;
using GarreZa.Features.LogicDiagram.View.PropertyViews;
using GarreZa.Property.Model;
using GarreZa.Property.View.Service;

namespace GarreZa.Tests;

/// <summary>
/// The property panels, told apart by their content type and looked up for the items shown.
/// </summary>
public class PropertyPanelTests
{
    [Fact]
    public void PropertyViewTypes_EachHaveTheirOwnId()
    {
        // Every public static field is read by reflection and cast to PropertyContentTypeId, so a
        // field of another type fails the cast. Equal counts before and after Distinct mean no id
        // occurs twice.
        var ids = typeof(WellKnownPropertyViewTypes).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(field => (PropertyContentTypeId)field.GetValue(null)!).ToList();

        Assert.Equal(ids.Count, ids.Distinct().Count());
    }

    [Theory]
    [InlineData(StepType.CrossSequenceSender)]
    [InlineData(StepType.CrossSequenceReceiver)]
    public void CrossSequenceStep_FromTheMenu_HasNoEditedPanelYet(StepType stepType)
    {
        // Dependencies are null or default; only FindModifiedPropertyView is called on the helper.
        var helper = new LogicDiagramPropertyViewHelper(new PropertyOwnerId(Guid.NewGuid()), default, default, default,
            new PropertyGridUiController(null!), null!, null!, null!, null!);

        Assert.False(helper.FindModifiedPropertyView(new StepId(Guid.NewGuid()), stepType).HasValue);
    }
}
