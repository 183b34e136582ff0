/*
 * Backs the property grid for a repeater step, exposing an iteration count and a target step
 * chosen from the current steps. InitializeAsync fills the shared properties, copies
 * LoopingIterations from the DTO and builds the target list. All of this runs between the
 * change-event off and on calls. RefreshContent reruns the shared refresh and rebuilds the list
 * for the same step id. GetData writes the edited iteration count back into a new specific-info
 * object on a copy of the current DTO.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Controls;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class StepRepeaterPropertyView(PropertyIdSet propertyIdSet, StepType stepType)
  : StepPropertyBaseView(propertyIdSet, stepType)
{
  internal override async Task InitializeAsync(StepDto dto)
  {
    TurnOffPropertyEditChangeEvent();
    try
    {
      InitializeCommon(dto);
      // Taking the count from the DTO before building the list means the first value the grid
      // shows matches the stored step.
      RepeaterIterations = dto.SpecificInfo.LoopingIterations;
      // The selection object must exist before RefreshRepeaterTargetStep, which sets Items and the
      // selection on it rather than creating it.
      RepeaterTargetStep = new ItemSelection<StepId>();
      RefreshRepeaterTargetStep(CurrentSteps, dto.Id);
    }
    finally
    {
      TurnOnPropertyEditChangeEvent();
    }
  }

  public override async Task RefreshContent()
  {
    TurnOffPropertyEditChangeEvent();
    try
    {
      await RefreshCommon();

      RefreshRepeaterTargetStep(CurrentSteps, GetData().Id);
    }
    finally
    {
      TurnOnPropertyEditChangeEvent();
    }
  }

  internal override StepDto GetData()
  {
    var original = GetCurrentData();

    var info = original.SpecificInfo;
    // Every other specific-info value comes from the existing info; only LoopingIterations is
    // replaced by the grid's value.
    var specificInfo = new StepSpecificInfoDto(info.StepId, info.StepType, info)
    {
      LoopingIterations = RepeaterIterations
    };

    return original with { SpecificInfo = specificInfo };
  }

  private void RefreshRepeaterTargetStep(IReadOnlyList<Node<ShapeInfo>> currentZoneInfos, StepId id)
  {
    var linkedId = GetLinkedId(currentZoneInfos, id);
    // The list is rebuilt first, then the entry whose StepId equals the linked id is selected, so
    // a stale list never keeps the old selection.
    RepeaterTargetStep.Items = GetItemSelections(currentZoneInfos, id);
    RepeaterTargetStep.SetSelected(sel => sel.Equals(new StepId(linkedId)));
  }

  [Display(Order = 800, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupRepeater), Name = nameof(LogicLayerPropertiesResource.RepeaterIterations),
    Description = nameof(LogicLayerPropertiesResource.RepeaterIterationsDescription))]
  public int RepeaterIterations
  {
    get;
    set
    {
      // Equal values return early, so setting the same count raises no PropertyChanged.
      if (field == value)
        return;
      field = value;
      OnPropertyChanged();
    }
  }

  [Display(Order = 801, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupJump), Name = nameof(LogicLayerPropertiesResource.RepeaterTargetStep),
    Description = nameof(LogicLayerPropertiesResource.RepeaterTargetStepDescription))]
  [CustomEditor(typeof(SelectionControl))]
  public ItemSelection<StepId> RepeaterTargetStep
  {
    get;
    set
    {
      if (Equals(field, value))
        return;

      field = value;
      OnPropertyChanged();
    }
  }
}
