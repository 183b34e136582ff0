/*
 * Maps each element type to the Blazor component class the generated page declares for it, and
 * turns one element into its markup by choosing a builder class for its type. Each
 * Build…UIDescription method follows the same sequence: create the type's builder, apply the
 * element's base style values, copy type-specific properties read from SpecificInfo by key, pass
 * reName as the reference name, then return Build(). CustomPageBuilder uses the dictionary for
 * field types and GetHtmlForElement for tags, handing both the same name so markup and fields
 * refer to one identifier.
 */
using GarreZa.Hmi.Builder.BlazorElementBuilder;
using GarreZa.Hmi.Model;

namespace GarreZa.Hmi.Builder;

internal static class UIDescriptionElementBuildHelper
{
    /// <summary>
    /// Looked up with the indexer, so a type missing here stops page generation with
    /// KeyNotFoundException. None is mapped to ButtonComponent, so an element without a type still
    /// gets a field declaration, although GetHtmlForElement returns no markup for it.
    /// </summary>
    internal static Dictionary<UIDescriptionElementTypes, string> BlazorControlClassNames { get; } = new()
    {
        { UIDescriptionElementTypes.None, "ButtonComponent" },
        { UIDescriptionElementTypes.Button, "ButtonComponent" },
        { UIDescriptionElementTypes.Label, "LabelComponent" },
        { UIDescriptionElementTypes.Checkbox, "CheckboxComponent" },
        { UIDescriptionElementTypes.Gauge, "RadialGaugeComponent" },
        { UIDescriptionElementTypes.Switch, "SwitchComponent" },
        { UIDescriptionElementTypes.RotarySwitch, "RotarySwitchComponent" },
        { UIDescriptionElementTypes.TextBox, "TextBoxComponent" },
        { UIDescriptionElementTypes.ImageView, "ImageViewComponent" },
        { UIDescriptionElementTypes.Ellipse, "EllipseComponent" },
        { UIDescriptionElementTypes.Hexagon, "HexagonComponent" },
        { UIDescriptionElementTypes.Rectangle, "RectangleComponent" },
        { UIDescriptionElementTypes.Triangle, "TriangleComponent"}
    };

    /// <summary>
    /// reName is passed unchanged to the chosen builder. Types without a case, None among them, get
    /// string.Empty, and the caller then writes only a blank line for that element.
    /// </summary>
    internal static string GetHtmlForElement(UIDescriptionElement element, string reName)
    {
        return element.SpecificInfo.ElementType switch
        {
            UIDescriptionElementTypes.Button => BuildButtonUIDescription(element, reName),
            UIDescriptionElementTypes.Label => BuildLabelUIDescription(element, reName),
            UIDescriptionElementTypes.Checkbox => BuildCheckboxUIDescription(element, reName),
            UIDescriptionElementTypes.Gauge => BuildGaugeUIDescription(element, reName),
            UIDescriptionElementTypes.Switch => BuildSwitchUIDescription(element, reName),
            UIDescriptionElementTypes.RotarySwitch => BuildRotarySwitchUIDescription(element, reName),
            UIDescriptionElementTypes.TextBox => BuildTextBoxUIDescription(element, reName),
            UIDescriptionElementTypes.ImageView => BuildImageViewUIDescription(element, reName),
            UIDescriptionElementTypes.Ellipse => BuildEllipseUIDescription(element, reName),
            UIDescriptionElementTypes.Hexagon => BuildHexagonUIDescription(element, reName),
            UIDescriptionElementTypes.Rectangle => BuildRectangleUIDescription(element, reName),
            UIDescriptionElementTypes.Triangle => BuildTriangleUIDescription(element, reName),
          _ => string.Empty
        };
    }

    /// <summary>
    /// Besides base style, a button only takes its content text from ButtonContent.
    /// </summary>
    private static string BuildButtonUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new ButtonBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetContent(element.SpecificInfo.Get<string>(ElementSpecificProperties.ButtonContent));
        builder.SetReferenceItem(reName);

        return builder.Build();
    }

    /// <summary>
    /// Reads the checked and unchecked captions, font size and text color from SpecificInfo, while
    /// the font family comes from the element's own FontFamily, as it does for labels and switches.
    /// </summary>
    private static string BuildCheckboxUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new CheckboxBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetCheckedText(element.SpecificInfo.Get<string>(ElementSpecificProperties.CheckboxCheckedText));
        builder.SetUnCheckedText(element.SpecificInfo.Get<string>(ElementSpecificProperties.CheckboxUncheckedText));
        builder.SetReferenceItem(reName);

        builder.SetFontSize(element.SpecificInfo.Get<int>(ElementSpecificProperties.CheckBoxFontSize));
        builder.SetFontFamily(element.FontFamily);
        builder.SetColor(element.SpecificInfo.Get<string>(ElementSpecificProperties.CheckBoxTextColor));

        return builder.Build();
    }

    /// <summary>
    /// Only the label builder also receives element.Name through SetName. The text set here is
    /// later stripped by CustomPageBuilder and replaced with a field binding, and OnInitialized
    /// writes the same text into that field.
    /// </summary>
    private static string BuildLabelUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new LabelBuilder();
       
        builder.SetBaseStyleValues(element);

        builder.SetReferenceItem(reName);
        builder.SetText(element.SpecificInfo.Get<string>(ElementSpecificProperties.LabelText));
        builder.SetName(element.Name);
        builder.SetFontSize(element.SpecificInfo.Get<int>(ElementSpecificProperties.LabelFontSize));
        builder.SetFontFamily(element.FontFamily);
        builder.SetColor(element.SpecificInfo.Get<string>(ElementSpecificProperties.LabelTextColor));
        return builder.Build();
    }

    /// <summary>
    /// A switch takes its on and off captions plus font size, family and text color.
    /// </summary>
    private static string BuildSwitchUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new SwitchBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetOnText(element.SpecificInfo.Get<string>(ElementSpecificProperties.SwitchOnText));
        builder.SetOffText(element.SpecificInfo.Get<string>(ElementSpecificProperties.SwitchOffText));
        builder.SetReferenceItem(reName);

        builder.SetFontSize(element.SpecificInfo.Get<int>(ElementSpecificProperties.SwitchFontSize));
        builder.SetFontFamily(element.FontFamily);
        builder.SetColor(element.SpecificInfo.Get<string>(ElementSpecificProperties.SwitchTextColor));
        return builder.Build();
    }

    /// <summary>
    /// Ranges are read as a list of (start, end, innerColor) tuples with int bounds, while the
    /// minimum, maximum, pointer length and radius are doubles; the remaining scale settings are
    /// ints and a bool.
    /// </summary>
    private static string BuildGaugeUIDescription(UIDescriptionElement element, string reName)
    {
        var ranges = element.SpecificInfo.Get<List<(int start, int end, string innerColor)>>(ElementSpecificProperties.GaugeRanges);

        var builder = new GaugeBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetMinValue(element.SpecificInfo.Get<double>(ElementSpecificProperties.GaugeMinValue));
        builder.SetMaxValue(element.SpecificInfo.Get<double>(ElementSpecificProperties.GaugeMaxValue));
        builder.SetShowValue(element.SpecificInfo.Get<bool>(ElementSpecificProperties.GaugeShowValue));
        builder.SetMeasuringUnit(element.SpecificInfo.Get<string>(ElementSpecificProperties.GaugeMesauringUnit));
        builder.SetTickPosition(element.SpecificInfo.Get<int>(ElementSpecificProperties.GaugeTickPosition));
        builder.SetStep(element.SpecificInfo.Get<int>(ElementSpecificProperties.GaugeStep));
        builder.SetStartAngle(element.SpecificInfo.Get<int>(ElementSpecificProperties.GaugeStartAngle));
        builder.SetEndAngle(element.SpecificInfo.Get<int>(ElementSpecificProperties.GaugeEndAngle));
        builder.SetPointerLength(element.SpecificInfo.Get<double>(ElementSpecificProperties.GaugePointerLength));
        builder.SetRadius(element.SpecificInfo.Get<double>(ElementSpecificProperties.GaugeRadius));
        builder.SetRanges(ranges);
		builder.SetFontSize(element.SpecificInfo.Get<int>(ElementSpecificProperties.GaugeFontSize));
		builder.SetColor(element.SpecificInfo.Get<string>(ElementSpecificProperties.GaugeTextColor));
        builder.SetReferenceItem(reName);

        return builder.Build();
    }

    /// <summary>
    /// A rotary switch passes element.Name to SetState and sets no font properties.
    /// CustomPageBuilder adds no binding for this type, and its value field is typed string.
    /// </summary>
    private static string BuildRotarySwitchUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new RotarySwitchBuilder();
        builder.SetBaseStyleValues(element);
        builder.SetState(element.Name);
        builder.SetOnText(element.SpecificInfo.Get<string>(ElementSpecificProperties.RotarySwitchOnText));
        builder.SetOffText(element.SpecificInfo.Get<string>(ElementSpecificProperties.RotarySwitchOffText));
        builder.SetReferenceItem(reName);

        return builder.Build();
    }

    /// <summary>
    /// Only base style and the reference are set here; CustomPageBuilder adds the text binding and
    /// any change handler afterwards.
    /// </summary>
    private static string BuildTextBoxUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new TextBoxBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetReferenceItem(reName);
        return builder.Build();
    }

    /// <summary>
    /// An image view takes its path and alternate text from SpecificInfo.
    /// </summary>
    private static string BuildImageViewUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new ImageViewBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetPath(element.SpecificInfo.Get<string>(ElementSpecificProperties.ImageViewPath));
        builder.SetAlternateText(element.SpecificInfo.Get<string>(ElementSpecificProperties.ImageViewAlternateText));
        builder.SetReferenceItem(reName);
        return builder.Build();
    }

	/// <summary>
	/// The ellipse, hexagon, rectangle and triangle builders take nothing beyond base style values
	/// and the reference name.
	/// </summary>
	private static string BuildEllipseUIDescription(UIDescriptionElement element, string reName)
	{
		var builder = new EllipseBuilder();

		builder.SetBaseStyleValues(element);

		builder.SetReferenceItem(reName);
		return builder.Build();
	}

	private static string BuildHexagonUIDescription(UIDescriptionElement element, string reName)
	{
		var builder = new HexagonBuilder();

		builder.SetBaseStyleValues(element);

		builder.SetReferenceItem(reName);
		return builder.Build();
	}

    private static string BuildRectangleUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new RectangleBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetReferenceItem(reName);
        return builder.Build();
    }

    private static string BuildTriangleUIDescription(UIDescriptionElement element, string reName)
    {
        var builder = new TriangleBuilder();

        builder.SetBaseStyleValues(element);

        builder.SetReferenceItem(reName);
        return builder.Build();
    }
}
