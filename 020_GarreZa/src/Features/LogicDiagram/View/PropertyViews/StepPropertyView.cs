/*
 * Defines the property-grid view for a plain logic step and a bundle type holding the ids, step
 * DTO, node list and property id set for a step. StepPropertyRelevantData is built only through
 * Create and exposes every value read-only. StepPropertyView fills the shared step properties
 * through the base class and sets IsDecisionPath from the matching diagram node. It then builds
 * the AbsoluteJumpStep choice list from the current steps. RefreshContent repeats the shared
 * refresh and rebuilds that list, and GetData returns a copy of the current step DTO with a newly
 * built specific-info object.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Controls;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Controls.PropertyGrid.Attributes;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

/// <summary>
/// The constructor is private, so Create is the only way to build an instance; the node list passed
/// in as steps is stored as Nodes without copying.
/// </summary>
internal class StepPropertyRelevantData
{
  public StepCollectionId StepCollectionId { get; }
  public ParameterCollectionId ParameterCollectionId { get; }
  public GroupInfoCollectionId GroupCollectionId { get; }
  public StepDto Step { get; }
  public List<Node<ShapeInfo>> Nodes { get; }
  public PropertyIdSet PropertyIdSet { get; }

  private StepPropertyRelevantData(PropertyIdSet propertyIdSet,
    StepCollectionId stepCollectionId,
    ParameterCollectionId parameterCollectionId,
    GroupInfoCollectionId groupCollectionId,
    StepDto step,
    List<Node<ShapeInfo>> steps)
  {
    PropertyIdSet = propertyIdSet;
    StepCollectionId = stepCollectionId;
    ParameterCollectionId = parameterCollectionId;
    GroupCollectionId = groupCollectionId;
    Step = step;
    Nodes = steps;
  }

  public static StepPropertyRelevantData Create(PropertyIdSet propertyIdSet,
    StepCollectionId stepCollectionId,
    ParameterCollectionId parameterCollectionId,
    GroupInfoCollectionId groupCollectionId,
    StepDto step,
    List<Node<ShapeInfo>> steps)
    => new(propertyIdSet,
      stepCollectionId,
      parameterCollectionId,
      groupCollectionId,
      step,
      steps);
}

internal class StepPropertyView(PropertyIdSet propertyIdSet, StepType stepType)
  : StepPropertyBaseView(propertyIdSet, stepType)
{
  internal override async Task InitializeAsync(StepDto dto)
  {
    // The try/finally makes sure TurnOnPropertyEditChangeEvent runs even if a step below throws,
    // so the view is never left with the switch off.
    TurnOffPropertyEditChangeEvent();
    try
    {
      InitializeCommon(dto);

      // If no node matches the step id, IsDecisionPath keeps its previous value, which is false on
      // a fresh view.
      var currentStepItem = FindNode(CurrentSteps, dto.Id);

      if (currentStepItem != null)
      {
        IsDecisionPath = NodeType.DecisionPath == currentStepItem.Type;
      }

      // A fresh instance is needed before the refresh, because RefreshAbsoluteJumpStep assigns
      // Items on the existing object and would fail on a null property.
      AbsoluteJumpStep = new ItemSelection<StepId>();
      RefreshAbsoluteJumpStep(CurrentSteps, dto.Id);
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
      // The step id is read back through GetData, which takes it from GetCurrentData.
      RefreshAbsoluteJumpStep(CurrentSteps, GetData().Id);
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
    var specificInfo = new StepSpecificInfoDto(info.StepId, info.StepType, info);

    // StepDto is copied with a with-expression, so only SpecificInfo differs from the original and
    // the source DTO is left as it was.
    return original with { SpecificInfo = specificInfo };
  }

  private void RefreshAbsoluteJumpStep(IReadOnlyList<Node<ShapeInfo>> currentZoneInfos, StepId id)
  {
    var linkedId = GetLinkedId(currentZoneInfos, id);
    // Items are replaced before SetSelected so the predicate runs over the new list; the linked id
    // is wrapped in a StepId and matched with Equals.
    AbsoluteJumpStep.Items = GetItemSelections(currentZoneInfos, id);
    AbsoluteJumpStep.SetSelected(sel => sel.Equals(new StepId(linkedId)));
  }

  [Browsable(false)]
  public bool IsDecisionPath
  {
    get;
    protected set
    {
      if (field == value)
        return;
      field = value;
      OnPropertyChanged();
    }
  }

  /// <summary>
  /// ComponentVisibleBinding ties this row's visibility to IsDecisionPath, so it shows only for
  /// steps whose node is a DecisionPath.
  /// </summary>
  [Display(Order = 800, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupJump), Name = nameof(LogicLayerPropertiesResource.AbsoluteJumpStep),
    Description = nameof(LogicLayerPropertiesResource.AbsoluteJumpStepDescription))]
  [CustomEditor(typeof(SelectionControl))]
  [ComponentVisibleBinding(nameof(IsDecisionPath))]
  public ItemSelection<StepId> AbsoluteJumpStep
  {
    get;
    set
    {
      // The static Equals also handles a null field on first assignment; PropertyChanged is raised
      // only when the reference or value really changes.
      if (Equals(field, value))
        return;

      field = value;
      OnPropertyChanged();
    }
  }
}
