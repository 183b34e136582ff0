/*
 * Backs the property grid for a timer step, exposing a numeric timer value and a parameter picked
 * through a button-driven selection. InitializeAsync and RefreshContent both build a new
 * ButtonSelection from a parameter id and attach a click handler that opens the parameter picker.
 * GetData copies the current DTO and writes TimerValue and the selected parameter's id into a
 * fresh specific-info object.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Types;
using GarreZa.Controls.PropertyGrid.Editor;
using GarreZa.Property.Model;
using GarreZa.Property.View;

namespace GarreZa.Features.LogicDiagram.View.PropertyViews;

internal class StepTimerPropertyView(PropertyIdSet propertyIdSet, StepType stepType)
  : StepPropertyBaseView(propertyIdSet, stepType)
{
  internal override async Task InitializeAsync(StepDto dto)
  {
    InitializeCommon(dto);
    TimerValue = dto.SpecificInfo.TimerValue;
    TimerParameter = new ButtonSelection<ParameterDto>(GetSelectedParameter(dto.SpecificInfo.TimerParameter));
    // The lambda reads TimerParameter when clicked, not when attached; the null-conditional passes
    // null to the picker when nothing is selected.
    TimerParameter.ButtonClickExecution = () => OpenSelectParameterView(TimerParameter.SelectedItem?.Value);
  }

  public override async Task RefreshContent()
  {
    await RefreshCommon();
    // The new selection is built from the current selection's id, which is dereferenced without
    // null checks, so a selected item is required here.
    TimerParameter = new ButtonSelection<ParameterDto>(GetSelectedParameter(TimerParameter.SelectedItem.Value.Id));
    // The handler belongs to the ButtonSelection instance, so it has to be attached again to the
    // object created just above.
    TimerParameter.ButtonClickExecution = () => OpenSelectParameterView(TimerParameter.SelectedItem?.Value);
  }

  internal override StepDto GetData()
  {
    var original = GetCurrentData();

    var info = original.SpecificInfo;
    var specificInfo = new StepSpecificInfoDto(info.StepId, info.StepType, info)
    {
      TimerValue = TimerValue,
      TimerParameter = TimerParameter.SelectedItem.Value.Id
    };

    return original with { SpecificInfo = specificInfo };
  }

  [Display(Order = 800, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupTimer), Name = nameof(LogicLayerPropertiesResource.TimerParameter),
    Description = nameof(LogicLayerPropertiesResource.TimerParameterDescription))]
  [CustomEditor(typeof(ButtonSelectionView))]
  public ButtonSelection<ParameterDto> TimerParameter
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

  [Display(Order = 801, ResourceType = typeof(LogicLayerPropertiesResource), GroupName = nameof(LogicLayerPropertiesResource.GroupTimer), Name = nameof(LogicLayerPropertiesResource.TimerValue),
    Description = nameof(LogicLayerPropertiesResource.TimerValueDescription))]
  public double TimerValue
  {
    get;
    set
    {
      // Plain double equality means a NaN assignment never matches the stored NaN and always
      // raises PropertyChanged.
      if (field == value)
        return;
      field = value;
      OnPropertyChanged();
    }
  }
}
