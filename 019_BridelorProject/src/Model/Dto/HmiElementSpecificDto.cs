/*
 * Gives typed access to the settings of an HMI element, which are kept in a property bag supplied
 * by the PropertyBagBase base class. Each property reads and writes one entry of that bag through
 * the base Get and Set methods, under a key taken from HmiElementSpecificProperties. The element's
 * Id is held apart from the bag as an ordinary property, so it is fixed by the constructor and is
 * not stored under any key.
 */
using Bridelor.Project.Model.Ids;
using Calsavex.Shared.Property;

namespace Bridelor.Project.Model.Dto;

public sealed class HmiElementSpecificDto : PropertyBagBase
{
    public HmiElementSpecificDto(HmiElementId id) => Id = id;
    /// <summary>
    /// Passes otherBag to the base constructor, so the initial entries come from that bag and not
    /// from an empty one, while the Id is still taken from the id argument.
    /// </summary>
    public HmiElementSpecificDto(HmiElementId id, IPropertyBag otherBag)
        : base(otherBag) => Id = id;

    /// <summary>
    /// Being init-only, the Id can be set only by a constructor or an object initializer. It is not
    /// part of the bag, so code that works on the bag's entries alone does not see or change it.
    /// </summary>
    public HmiElementId Id { get; init; }

    /// <summary>
    /// The getter and setter of each property use the same key. Changing a key constant in
    /// HmiElementSpecificProperties changes where that property's value is stored, and so which
    /// existing bag entries it reads.
    /// </summary>
    public string? Filename
    {
        get => Get<string>(HmiElementSpecificProperties.FilenameKey);
        set => Set(HmiElementSpecificProperties.FilenameKey, value);
    }

    public string? AlternateText
    {
        get => Get<string>(HmiElementSpecificProperties.AlternateTextKey);
        set => Set(HmiElementSpecificProperties.AlternateTextKey, value);
    }

    public string? Content
    {
        get => Get<string>(HmiElementSpecificProperties.ContentKey);
        set => Set(HmiElementSpecificProperties.ContentKey, value);
    }

    public string? CheckedText
    {
        get => Get<string>(HmiElementSpecificProperties.CheckedTextKey);
        set => Set(HmiElementSpecificProperties.CheckedTextKey, value);
    }

    public string? UnCheckedText
    {
        get => Get<string>(HmiElementSpecificProperties.UnCheckedTextKey);
        set => Set(HmiElementSpecificProperties.UnCheckedTextKey, value);
    }

    /// <summary>
    /// Value-typed properties such as this one read with Get&lt;int&gt; and so cannot return null.
    /// What they return for a key that has never been set depends on the base class.
    /// </summary>
    public int FontSize
    {
        get => Get<int>(HmiElementSpecificProperties.FontSizeKey);
        set => Set(HmiElementSpecificProperties.FontSizeKey, value);
    }

    public string? TextColor
    {
        get => Get<string>(HmiElementSpecificProperties.TextColorKey);
        set => Set(HmiElementSpecificProperties.TextColorKey, value);
    }

    public bool ShowValue
    {
        get => Get<bool>(HmiElementSpecificProperties.ShowValueKey);
        set => Set(HmiElementSpecificProperties.ShowValueKey, value);
    }

    public double MinValue
    {
        get => Get<double>(HmiElementSpecificProperties.MinValueKey);
        set => Set(HmiElementSpecificProperties.MinValueKey, value);
    }

    public double MaxValue
    {
        get => Get<double>(HmiElementSpecificProperties.MaxValueKey);
        set => Set(HmiElementSpecificProperties.MaxValueKey, value);
    }

    public int StartAngle
    {
        get => Get<int>(HmiElementSpecificProperties.StartAngleKey);
        set => Set(HmiElementSpecificProperties.StartAngleKey, value);
    }

    public int EndAngle
    {
        get => Get<int>(HmiElementSpecificProperties.EndAngleKey);
        set => Set(HmiElementSpecificProperties.EndAngleKey, value);
    }

    public int Step
    {
        get => Get<int>(HmiElementSpecificProperties.StepKey);
        set => Set(HmiElementSpecificProperties.StepKey, value);
    }

    public double PointerLength
    {
        get => Get<double>(HmiElementSpecificProperties.PointerLengthKey);
        set => Set(HmiElementSpecificProperties.PointerLengthKey, value);
    }

    public double Radius
    {
        get => Get<double>(HmiElementSpecificProperties.RadiusKey);
        set => Set(HmiElementSpecificProperties.RadiusKey, value);
    }

    public string? MeasuringUnit
    {
        get => Get<string>(HmiElementSpecificProperties.MeasuringUnitKey);
        set => Set(HmiElementSpecificProperties.MeasuringUnitKey, value);
    }

    public int TickPosition
    {
        get => Get<int>(HmiElementSpecificProperties.TickPositionKey);
        set => Set(HmiElementSpecificProperties.TickPositionKey, value);
    }

    public string? Text
    {
        get => Get<string>(HmiElementSpecificProperties.TextKey);
        set => Set(HmiElementSpecificProperties.TextKey, value);
    }

    /// <summary>
    /// The property has the same name as its type, ImageDescriptionId. The id value itself is
    /// stored in the bag under its own key.
    /// </summary>
    public ImageDescriptionId ImageDescriptionId
    {
        get => Get<ImageDescriptionId>(HmiElementSpecificProperties.ImageDescriptionIdKey);
        set => Set(HmiElementSpecificProperties.ImageDescriptionIdKey, value);
    }

    public string? OnText
    {
        get => Get<string>(HmiElementSpecificProperties.OnTextKey);
        set => Set(HmiElementSpecificProperties.OnTextKey, value);
    }

    public string? OffText
    {
        get => Get<string>(HmiElementSpecificProperties.OffTextKey);
        set => Set(HmiElementSpecificProperties.OffTextKey, value);
    }
}
