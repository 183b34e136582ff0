/*
 * Edit content for a switch HMI element that adds on text, off text, font size and text color to
 * the common element properties. Initialize loads the common values, then the four switch values
 * from the DTO's specific items, through the setters. GetData rebuilds the specific items from the
 * existing ones with the switch values set, then returns a copy of DtoData carrying both the
 * common and the specific values. The setters skip unchanged values, so only real edits raise
 * PropertyChanged. The Display Order values 601 to 604 fix the order of the switch entries in the
 * grid.
 */
using System.ComponentModel.DataAnnotations;
using Calsavex.Shared.Property;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal class HmiPropertySwitchContent : HmiPropertyBaseContent
{
  /// <summary>
  /// The defaults here apply only until Initialize loads values from a DTO.
  /// </summary>
  private string _onText    = WellKnownHmiPropertyDefaultValues.HmiPropertySwitchOnText;
  private string _offText   = WellKnownHmiPropertyDefaultValues.HmiPropertySwitchOffText;
  private int _fontSize     = WellKnownHmiPropertyDefaultValues.HmiPropertySwitchFontSize;
  private string _textColor = WellKnownHmiPropertyDefaultValues.HmiPropertySwitchTextColor;

  public HmiPropertySwitchContent(PropertyIdSet propertyIdSet, ElementType elementType, HmiPageId pageId) :
    base(propertyIdSet, elementType, pageId)
  {
  }

  [Display(Order = 601, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertySwitchContent_OnText), Description = nameof(HmiPropertyResource.HmiPropertySwitchContent_OnText))]
  public string OnText
  {
    get => _onText;
    set
    {
      // The comparison is ordinal and case-sensitive, so "ON" and "On" count as different texts.
      if(string.Equals(_onText, value, StringComparison.Ordinal))
      {
        return;
      }

      _onText = value;
      OnPropertyChanged(nameof(OnText));
    }
  }

  [Display(Order = 602, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertySwitchContent_OffText), Description = nameof(HmiPropertyResource.HmiPropertySwitchContent_OffText))]
  public string OffText
  {
    get => _offText;
    set
    {
      if(string.Equals(_offText, value, StringComparison.Ordinal))
      {
        return;
      }

      _offText = value;
      OnPropertyChanged(nameof(OffText));
    }
  }

  [Display(Order = 603, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertySwitchContent_FontSize), Description = nameof(HmiPropertyResource.HmiPropertySwitchContent_FontSize))]
  public int FontSize
  {
    get => _fontSize;
    set
    {
      // The integer equality check prevents a notification when the font size is reassigned the
      // same value.
      if(_fontSize == value)
      {
        return;
      }

      _fontSize = value;
      OnPropertyChanged(nameof(FontSize));
    }
  }

  [Display(Order = 604, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertySwitchContent_TextColor), Description = nameof(HmiPropertyResource.HmiPropertySwitchContent_TextColor))]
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
    var result        = DtoData;
    // The existing specific items, cast to IPropertyBag, seed the new specific DTO. The switch
    // values are then set on it.
    var specificItems = new HmiElementSpecificDto(result.Id, (IPropertyBag)DtoData.SpecificItems)
    {
      OnText    = OnText,
      OffText   = OffText,
      FontSize  = FontSize,
      TextColor = TextColor,
    };

    // The with copy leaves DtoData untouched and replaces the common fields along with the new
    // specific items.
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
    // Common values load first, then the switch-specific ones.
    InitializeCommon(dto);

    // These reads assume dto.SpecificItems is present, since it is dereferenced without a check.
    OnText    = dto.SpecificItems.OnText;
    OffText   = dto.SpecificItems.OffText;
    FontSize  = dto.SpecificItems.FontSize;
    TextColor = dto.SpecificItems.TextColor;
  }
}
