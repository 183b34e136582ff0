/*
 * Property content for a checkbox element that adds the checked and unchecked texts, the font size
 * and the text colour to the shared fields. The four fields start from the well-known defaults,
 * Initialize overwrites them from the DTO's specific items, and GetData writes them back into a
 * new specific-items object inside a copy of the stored DTO. Each setter notifies only on a real
 * change.
 */
using System.ComponentModel.DataAnnotations;
using Calsavex.Shared.Property;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using GarreZa.Property.Model;

namespace GarreZa.Features.Hmi.Property.HmiPropertyContents;

internal class HmiPropertyCheckboxContent : HmiPropertyBaseContent
{
    /// <summary>
    /// These defaults only apply until Initialize runs; after that the DTO's values win, and a null
    /// text from the DTO replaces the default text.
    /// </summary>
    private string _checkedText = WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxCheckedText;
    private string _unCheckedText = WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxUnCheckedText;
    private int _fontSize = WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxFontSize;
    private string _textColor = WellKnownHmiPropertyDefaultValues.HmiPropertyCheckboxTextColor;

    public HmiPropertyCheckboxContent(PropertyIdSet propertyIdSet,  ElementType  elementType, HmiPageId pageId) : base(propertyIdSet, elementType, pageId)
    {
    }

    /// <summary>
    /// Orders 600 to 603 place the checkbox fields after the shared ones at 500 to 503.
    /// </summary>
    [Display(Order = 600, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_CheckedText), Description = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_CheckedText))]
    public string? CheckedText
    {
        get => _checkedText;
        set
        {
            // Ordinal comparison, so a change only in letter case still counts as a change.
            if (string.Equals(_checkedText, value, StringComparison.Ordinal))
            {
                return;
            }

            _checkedText = value;
            OnPropertyChanged();
        }
    }

    [Display(Order = 601, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_UnCheckedText), Description = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_UnCheckedText))]
    public string? UnCheckedText
    {
        get => _unCheckedText;
        set
        {
            if (string.Equals(_unCheckedText, value, StringComparison.Ordinal))
            {
                return;
            }

            _unCheckedText = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// Accepts any int; no range is enforced here, so zero or a negative size passes straight into
    /// the DTO.
    /// </summary>
    [Display(Order = 602, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_FontSize), Description = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_FontSize))]
    public int FontSize
    {
        get => _fontSize;
        set
        {
            if (_fontSize == value)
            {
                return;
            }

            _fontSize = value;
            OnPropertyChanged();
        }
    }

    [Display(Order = 603, ResourceType = typeof(HmiPropertyResource), Name = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_TextColor), Description = nameof(HmiPropertyResource.HmiPropertyCheckboxContent_TextColor))]
    public string? TextColor
    {
        get => _textColor;
        set
        {
            if (string.Equals(_textColor, value, StringComparison.Ordinal))
            {
                return;
            }

            _textColor = value;
            OnPropertyChanged();
        }
    }

    public override async Task RefreshContent()
    {
        await RefreshCommon();
    }

    internal override HmiElementDto GetData()
    {
        var data = DtoData!;
        var specificDtoData =  DtoData!.SpecificItems;
        // The specific-items object is built from the element id and the stored specific items,
        // with the four checkbox values set from the properties.
        var specificData = new HmiElementSpecificDto(data.Id, specificDtoData) {CheckedText = CheckedText, UnCheckedText = UnCheckedText, FontSize = FontSize, TextColor = TextColor};
        // `with` keeps every DTO field not listed here as it was when InitializeAsync stored it.
        return data with {Name = Name, ZIndex = ZIndex, BackgroundColor =  BackgroundColor, ProcessValue = ProcessValue, SpecificItems = specificData };
    }

    internal override void Initialize(HmiElementDto dto)
    {
        InitializeCommon(dto);

        // Runs after InitializeCommon, so the shared fields are set before the checkbox fields,
        // and each setter notifies only if the DTO value differs.
        this.CheckedText = dto.SpecificItems.CheckedText;
        this.UnCheckedText = dto.SpecificItems.UnCheckedText;
        this.FontSize = dto.SpecificItems.FontSize;
        this.TextColor = dto.SpecificItems.TextColor;
    }
}
