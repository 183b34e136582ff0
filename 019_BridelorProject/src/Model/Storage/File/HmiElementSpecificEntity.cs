using Newtonsoft.Json;
using Calsavex.Shared.Id;
using Calsavex.Shared.Property;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Model.Storage.File;

/// <summary>
/// This is the element specific properties making up an HMI element, it is not the full legend that the
/// element symbol belongs to, this is a single element out of many elements that make up a single legend.
/// </summary>
public class HmiElementSpecificEntity : PropertyBasedEntity
{
    /// <summary>
    /// The constructor for the <see cref="HmiElementSpecificEntity"/> class.
    /// </summary>
    [JsonConstructor]
    public HmiElementSpecificEntity()
    {
        // Newtonsoft.Json calls this constructor before it fills members from the file, so this
        // value stays only where the file supplies none.
        Version = "1.0.0";
    }   

    /// <summary>
    /// The other property bag constructor.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="otherBag"></param>
    public HmiElementSpecificEntity(HmiElementId id, IPropertyBag otherBag) : base(otherBag)
    {
        // The bag goes to the base constructor for the element values; the id is not part of it
        // and is set here, since InternalStorageId returns it.
        Id = id;
    }

    /// <inheritdoc/>
    [JsonIgnore] public override IGuidBasedId InternalStorageId => Id;
    /// <summary>
    /// The element id.
    /// </summary>
    [JsonProperty] public HmiElementId Id { get; set; }
    /// <summary>
    /// The filename of the image.  This is not the filename of the HMI element, but the image that represents it.
    /// </summary>
    [JsonIgnore] public string Filename
    {
        // Each setting below keeps its value in the property bag under its own key from
        // HmiElementSpecificProperties and is JsonIgnore, so the JSON has no separate member for
        // it. Changing a key leaves values stored under the old key unread.
        get => Get<string>(HmiElementSpecificProperties.FilenameKey);
        set => Set(HmiElementSpecificProperties.FilenameKey, value);
    }

    /// <summary>
    /// The alternate text for the element.
    /// </summary>
    [JsonIgnore] public string AlternateText
    {
        get => Get<string>(HmiElementSpecificProperties.AlternateTextKey);
        set => Set(HmiElementSpecificProperties.AlternateTextKey, value);
    }

    /// <summary>
    /// The content of the element.
    /// </summary>
    [JsonIgnore] public string Content
    {
        get => Get<string>(HmiElementSpecificProperties.ContentKey);
        set => Set(HmiElementSpecificProperties.ContentKey, value);
    }

    /// <summary>
    /// The checked text from a checkbox.
    /// </summary>
    [JsonIgnore] public string CheckedText
    {
        get => Get<string>(HmiElementSpecificProperties.CheckedTextKey);
        set => Set(HmiElementSpecificProperties.CheckedTextKey, value);
    }

    /// <summary>
    /// The unchecked text from a checkbox.
    /// </summary>
    [JsonIgnore] public string UnCheckedText
    {
        get => Get<string>(HmiElementSpecificProperties.UnCheckedTextKey);
        set => Set(HmiElementSpecificProperties.UnCheckedTextKey, value);
    }
    
    /// <summary>
    /// The font size for the display.
    /// </summary>
    [JsonIgnore] public int FontSize
    {
        get => Get<int>(HmiElementSpecificProperties.FontSizeKey);
        set => Set(HmiElementSpecificProperties.FontSizeKey, value);
    }

    /// <summary>
    /// The text color of the control in a hex format #11223344.
    /// </summary>
    [JsonIgnore] public string TextColor
    {
        // The setter stores the string as given; nothing here checks that it has the hex form
        // above.
        get => Get<string>(HmiElementSpecificProperties.TextColorKey);
        set => Set(HmiElementSpecificProperties.TextColorKey, value);
    }
    /// <summary>
    /// Should we show the value.
    /// </summary>
    [JsonIgnore] public bool ShowValue
    {
        get => Get<bool>(HmiElementSpecificProperties.ShowValueKey);
        set => Set(HmiElementSpecificProperties.ShowValueKey, value);
    }
    /// <summary>
    /// The gauges minimum value.
    /// </summary>
    [JsonIgnore] public double MinValue
    {
        // Minimum and maximum are stored independently; nothing here keeps MinValue below
        // MaxValue, so a reader can meet an empty or reversed range.
        get => Get<double>(HmiElementSpecificProperties.MinValueKey);
        set => Set(HmiElementSpecificProperties.MinValueKey, value);
    }
    /// <summary>
    /// The gauge maximum value.
    /// </summary>
    [JsonIgnore] public double MaxValue
    {
        get => Get<double>(HmiElementSpecificProperties.MaxValueKey);
        set => Set(HmiElementSpecificProperties.MaxValueKey, value);
    }
    /// <summary>
    /// The gauge start angle.
    /// </summary>
    [JsonIgnore] public int StartAngle
    {
        // Start and end angles are stored as given, with no range check and no ordering between
        // them.
        get => Get<int>(HmiElementSpecificProperties.StartAngleKey);
        set => Set(HmiElementSpecificProperties.StartAngleKey, value);
    }
    /// <summary>
    /// The gauge stop angle.
    /// </summary>
    [JsonIgnore] public int EndAngle
    {
        get => Get<int>(HmiElementSpecificProperties.EndAngleKey);
        set => Set(HmiElementSpecificProperties.EndAngleKey, value);
    }
    /// <summary>
    /// The gauge steps.
    /// </summary>
    [JsonIgnore] public int Step
    {
        // Step is stored as given; zero or a negative value is not rejected here.
        get => Get<int>(HmiElementSpecificProperties.StepKey);
        set => Set(HmiElementSpecificProperties.StepKey, value);
    }
    /// <summary>
    /// This is the length of the pointer.
    /// </summary>
    [JsonIgnore] public double PointerLength
    {
        get => Get<double>(HmiElementSpecificProperties.PointerLengthKey);
        set => Set(HmiElementSpecificProperties.PointerLengthKey, value);
    }
    /// <summary>
    /// This is the radius of the gauge.
    /// </summary>
    [JsonIgnore] public double Radius
    {
        get => Get<double>(HmiElementSpecificProperties.RadiusKey);
        set => Set(HmiElementSpecificProperties.RadiusKey, value);
    }
    /// <summary>
    /// This is the measuring unit.
    /// </summary>
    [JsonIgnore] public string MeasuringUnit
    {
        get => Get<string>(HmiElementSpecificProperties.MeasuringUnitKey);
        set => Set(HmiElementSpecificProperties.MeasuringUnitKey, value);
    }
    /// <summary>
    /// This is the tick position.
    /// </summary>
    [JsonIgnore] public int TickPosition
    {
        get => Get<int>(HmiElementSpecificProperties.TickPositionKey);
        set => Set(HmiElementSpecificProperties.TickPositionKey, value);
    }
    /// <summary>
    /// This is the text for the control.
    /// </summary>
    [JsonIgnore] public string Text
    {
        get => Get<string>(HmiElementSpecificProperties.TextKey);
        set => Set(HmiElementSpecificProperties.TextKey, value);
    }

    /// <summary>
    /// This is the Image Description that is used for touchmodule buttons with images.
    /// </summary>
    [JsonIgnore] public ImageDescriptionId ImageDescriptionId
    {
        // The image description is referenced by id rather than held here, so the element and the
        // description are stored apart.
        get => Get<ImageDescriptionId>(HmiElementSpecificProperties.ImageDescriptionIdKey);
        set => Set(HmiElementSpecificProperties.ImageDescriptionIdKey, value);
    }
    
    /// <summary>
    /// Text to represent the on state of a switch.
    /// </summary>
    [JsonIgnore] public string OnText
    {
        // OnText and OffText for switches use keys separate from CheckedText and UnCheckedText for
        // checkboxes; setting one pair leaves the other unchanged.
        get => Get<string>(HmiElementSpecificProperties.OnTextKey);
        set => Set(HmiElementSpecificProperties.OnTextKey, value);
    }

    /// <summary>
    /// Text to represent the off state of a switch.
    /// </summary>
    [JsonIgnore] public string OffText
    {
        get => Get<string>(HmiElementSpecificProperties.OffTextKey);
        set => Set(HmiElementSpecificProperties.OffTextKey, value);
    }
}
