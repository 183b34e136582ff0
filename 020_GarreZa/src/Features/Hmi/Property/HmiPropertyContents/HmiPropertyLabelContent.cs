/*
 * Edit content for a label HMI element that adds Text, FontSize and TextColor to the common
 * element properties of the base class. Initialize loads the common values first and then the
 * label values from the DTO's specific items. GetData writes the current values back into a copy
 * of DtoData. Setters raise PropertyChanged only on a real change, so Initialize fires events only
 * for values that differ. The Display Order values 601 to 603 set where these entries appear in
 * the grid.
 */
using System.ComponentModel.DataAnnotations;
using Calsavex.Shared.Property;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal class HmiPropertyLabelContent : HmiPropertyBaseContent
{
  private string _text = WellKnownHmiPropertyDefaultValues.HmiPropertyLabelTextColor;
  private int _fontSize = WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeFontSize;
  private string _textColor = WellKnownHmiPropertyDefaultValues.HmiPropertyGaugeTextColor;

  public HmiPropertyLabelContent(PropertyIdSet propertyIdSet, ElementType elementType, HmiPageId pageId) :
    base(propertyIdSet, elementType, pageId)
  {
  }

  [Display(Order = 601, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyLabelContent_Text), Description = nameof(HmiPropertyResource.HmiPropertyLabelContent_Text))]
  public string Text
  {
    get => _text;
    set
    {
      if(string.Equals(_text, value, StringComparison.Ordinal))
      {
        return;
      }

      _text = value;
      OnPropertyChanged(nameof(Text));
    }
  }

  /// <summary>
  /// FontSize is compared by value. Assigning the same number raises no notification.
  /// </summary>
  [Display(Order = 602, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyLabelContent_FontSize), Description = nameof(HmiPropertyResource.HmiPropertyLabelContent_FontSize))]
  public int FontSize
  {
    get => _fontSize;
    set
    {
      if(_fontSize == value)
      {
        return;
      }

      _fontSize = value;
      OnPropertyChanged(nameof(FontSize));
    }
  }

  [Display(Order = 603, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyLabelContent_TextColor), Description = nameof(HmiPropertyResource.HmiPropertyLabelContent_TextColor))]
  public string TextColor
  {
    get => _textColor;
    set
    {
      if(string.Equals(_textColor, value, StringComparison.Ordinal))
      {
        return;
      }

      _textColor = value;
      OnPropertyChanged(nameof(TextColor));
    }
  }

  public override async Task RefreshContent()
  {
    await RefreshCommon();
  }

  internal override HmiElementDto GetData()
  {
    // result starts as the stored DTO. Only the copy made below carries the edits.
    var result = DtoData;
    var specificItems = DtoData.SpecificItems;

    // The new specific DTO is built from the existing specific items, passed as an IPropertyBag,
    // with the three label values set on top of them.
    specificItems = new HmiElementSpecificDto(result.Id, (IPropertyBag)specificItems)
    {
      Text      = Text,
      FontSize  = FontSize,
      TextColor = TextColor,
    };

    // The with expression yields a modified copy, so DtoData itself is left unchanged until the
    // base class stores the result.
    result = result with
    {
      Name            = Name,
      ZIndex          = ZIndex,
      BackgroundColor = BackgroundColor,
      ProcessValue    = ProcessValue,
      SpecificItems   = specificItems,
    };

    return result;
  }

  internal override void Initialize(HmiElementDto dto)
  {
    // Common fields are loaded before the label fields.
    InitializeCommon(dto);

    // Assigning through the properties, not the fields, lets bound views see the loaded values.
    Text      = dto.SpecificItems.Text;
    FontSize  = dto.SpecificItems.FontSize;
    TextColor = dto.SpecificItems.TextColor;
  }
}
