/*
 * Renders a panel of child elements as XAML or HTML. Each child's own ToXaml or ToHtml output is
 * placed, in list order, between an opening and a closing wrapper. Allignment chooses horizontal
 * or vertical stacking in both outputs, and the two alignment strings become XAML layout options.
 */
using GarreZa.Hmi.Common.BridelorProject.ProcessValueDefinition;
using System.Text;

namespace GarreZa.Hmi.Model;

public class Panel : BaseElement
{
    #region Properties

    public PanelId Id { get; set; }
    public string Allignment { get; set; } = "Vertical";
    public string HorizontalAllignment { get; set; } = "Center";
    public string VerticalAllignment { get; set; } = "Center";
    public string VersionNumber { get; set; } = "";
    public string LastChangedOffset { get; set; } = "";

    public IList<BaseElement> Elements { get; set; } = new List<BaseElement>();

    public Dictionary<string, string> Properties { get; set; } = new Dictionary<string, string>();

    #endregion

    #region Methodes

    /// <summary>
    /// Only the opening tag gets attributes: the two alignment values followed by the text from
    /// GetExtraOptions.
    /// </summary>
    private string GetOptions(string endChar)
    {
        if (endChar == "/") return "";

        var options = $"HorizontalOptions=\"{HorizontalAllignment}\" VerticalOptions=\"{VerticalAllignment}\" {GetExtraOptions()}";
        return options;
    }

    /// <summary>
    /// The match ignores case, and anything other than "horizontal", including null, gives
    /// VerticalStackLayout. With endChar "/" the options are left out, producing for example
    /// &lt;/HorizontalStackLayout &gt;.
    /// </summary>
    private string GetAllignment(string endChar = "")
    {
        return Allignment?.ToLowerInvariant() switch
        {
            "horizontal" => $"<{endChar}HorizontalStackLayout {GetOptions(endChar)}>",
            "vertical" => $"<{endChar}VerticalStackLayout {GetOptions(endChar)}>",
            _ => $"<{endChar}VerticalStackLayout {GetOptions(endChar)}>"
        };
    }

    public override string ToXaml()
    {
        var sb = new StringBuilder();

        sb.AppendLine(GetAllignment());
        foreach (var element in Elements)
        {
            sb.AppendLine(element.ToXaml());
        }
        sb.AppendLine(GetAllignment(endChar: "/"));

        return sb.ToString();
    }

    /// <summary>
    /// This test is exact: only "Vertical" gives column, so "vertical" renders as a row here even
    /// though ToXaml stacks it vertically.
    /// </summary>
    public override string ToHtml()
    {
        var sb = new StringBuilder();
        sb.AppendLine(
            $"<div style=\"display:flex;flex-wrap:wrap; justify-content: space-evenly;" +
            $" flex-direction:{(Allignment == "Vertical" ? "column" : "row")}\">");

        foreach (var element in Elements)
        {
            sb.AppendLine(element.ToHtml());
        }

        sb.AppendLine("</div>");
        return sb.ToString();
    }

    #endregion
}
