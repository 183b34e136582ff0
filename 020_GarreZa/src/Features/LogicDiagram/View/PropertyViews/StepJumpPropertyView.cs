/*
 * Shows the jump target of a jump step as a selection in the property grid. At initialisation and
 * on every refresh, the list and its preselected entry come from the current steps and the step
 * linked to this one. Edit-change events are switched off while this happens. GetData never reads
 * the selection, so this view does not write the jump target back.
 */
using System.ComponentModel.DataAnnotations;
using GarreZa.Controls.OrderedGraph.Node;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class StepJumpPropertyView : StepPropertyBaseView
{


    public StepJumpPropertyView(PropertyIdSet propertyIdSet, StepType stepType) : base(propertyIdSet, stepType)
    {
    }



    internal override async Task InitializeAsync(StepDto dto)
    {
        // Edit-change events stay off while the selection is created and filled. The finally block
        // turns them back on even if initialisation throws.
        TurnOffPropertyEditChangeEvent();
        try
        {
            InitializeCommon(dto);
            JumpStep = new ItemSelection<StepId>();
            RefreshJumpStep(CurrentSteps,dto.Id);
        }
        finally
        {
            TurnOnPropertyEditChangeEvent();
        }
    }

    /// <summary>
    /// Replaces the list with the entries built for the given step, then selects the entry whose id
    /// equals the step linked to it among those steps.
    /// </summary>
    private void RefreshJumpStep(IReadOnlyList<Node<ShapeInfo>> currentZoneInfos, StepId id)
    {
        var linkedId = GetLinkedId(currentZoneInfos, id);
        JumpStep.Items = GetItemSelections(currentZoneInfos,id);
        JumpStep.SetSelected(sel =>
        {
            return sel.Equals(new StepId(linkedId));
        });
    }

    public override async Task RefreshContent()
    {
        TurnOffPropertyEditChangeEvent();
        try
        {
            // The common refresh runs before the jump list is rebuilt. The step id is taken from
            // the data as currently edited.
            await RefreshCommon();
            RefreshJumpStep(CurrentSteps, GetData().Id);
        }
        finally
        {
            TurnOnPropertyEditChangeEvent();
        }
    }



    internal override StepDto GetData()
    {
        var baseData = GetCurrentData();
        var baseSpecificInfo = baseData.SpecificInfo;
        var specificInfo = new StepSpecificInfoDto(baseSpecificInfo.StepId, baseSpecificInfo.StepType, baseSpecificInfo);
        var data = baseData with
        {
            SpecificInfo = specificInfo
        };
        return data;
    }




    private ItemSelection<StepId>? _jumpStep;

    [Display(
         Order = 800, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupJump), Name = nameof(LogicLayerPropertiesResource.JumpStep), Description = nameof(LogicLayerPropertiesResource.JumpStepDescription))]
    [CustomEditor(typeof(GarreZa.Property.View.SelectionControl))]
    public ItemSelection<StepId>? JumpStep
    {
        get => _jumpStep;
        set
        {
            if (Equals(_jumpStep, value)) return;
            _jumpStep = value;
            OnPropertyChanged();
        }
    }
}
