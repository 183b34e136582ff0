/*
 * Edits the receiver of a cross-sequence sender step in the property grid. InitializeAsync fills
 * ReceiverStep with the choices the cross-sequence controller gives for this step and preselects
 * the stored receiver. RefreshContent rebuilds that list but keeps the current choice. GetData
 * writes the chosen receiver into a copy of the step data.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Controls;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class StepCsSenderSetterPropertyView : StepPropertyBaseView
{
    public StepCsSenderSetterPropertyView(PropertyIdSet propertyIdSet, StepType stepType) : base(propertyIdSet, stepType)
    {
    }

    /// <summary>
    /// Each call makes a new selection, and the receiver stored in dto.SpecificInfo becomes the
    /// preselected entry.
    /// </summary>
    internal override async Task InitializeAsync(StepDto dto)
    {
        InitializeCommon(dto);

        ReceiverStep = new ItemSelection<Bridelor.Project.Model.Ids.StepId>();
        ReceiverStep.Items = new System.Collections.ObjectModel.ObservableCollection<SelectionValue<Bridelor.Project.Model.Ids.StepId>>(_crossSequenceController.GetItemSelections(dto.Id));
        ReceiverStep.SetSelected(sel =>
        {
            return sel.Equals(dto.SpecificInfo.CrossSequenceConnectedReceiver);
        });
    }

    public override async Task RefreshContent()
    {
        // The current receiver is read before the list is replaced, so the same step can be
        // matched by equality among the new entries. The step id for the new list comes from
        // GetData, which builds the data as currently edited.
        Bridelor.Project.Model.Ids.StepId oldSelected = ReceiverStep.SelectedItem.Value;

        List<SelectionValue<Bridelor.Project.Model.Ids.StepId>> updatedItems = _crossSequenceController.GetItemSelections(GetData().Id);
        ReceiverStep.Items = new System.Collections.ObjectModel.ObservableCollection<SelectionValue<Bridelor.Project.Model.Ids.StepId>>(updatedItems);
        ReceiverStep.SetSelected(sel =>
        {
            return sel.Equals(oldSelected);
        });

        await RefreshCommon();
    }

    internal override StepDto GetData()
    {
        var baseData = GetCurrentData();
        var baseSpecificInfo = baseData.SpecificInfo;
        // The existing specific info goes into the new DTO, and only
        // CrossSequenceConnectedReceiver is taken from the selection. The `with` expression then
        // returns a copy of the base data that holds this info.
        var receiverSpecificInfo = new StepSpecificInfoDto(baseSpecificInfo.StepId, baseSpecificInfo.StepType, baseSpecificInfo)
        {
            CrossSequenceConnectedReceiver = ReceiverStep.SelectedItem.Value
        };
        var data = baseData with
        {
            SpecificInfo = receiverSpecificInfo
        };
        return data;
    }


    private ItemSelection<Bridelor.Project.Model.Ids.StepId>? _receiverStep;

    [Display(
    Order = 800,ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupCrossSequence), Name = nameof(LogicLayerPropertiesResource.CrossSequenceStepTargetReceiver),Description = nameof(LogicLayerPropertiesResource.CrossSequenceStepTargetReceiverDescription))]
    [CustomEditor(typeof(GarreZa.Property.View.SelectionControl))]
    public ItemSelection<Bridelor.Project.Model.Ids.StepId>? ReceiverStep
    {
        get => _receiverStep;
        set
        {
            // PropertyChanged is raised only when a different selection object is assigned.
            if (Equals(_receiverStep, value)) return;
            _receiverStep = value;
            OnPropertyChanged();
        }
    }
}
