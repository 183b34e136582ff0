/*
 * Collects HTML fragments and wraps them in a complete page with fixed inline CSS, optionally
 * adding the Mermaid script and its start-up call. The add methods return the builder for
 * chaining. ToHtmlPage builds a new page each time and does not clear the collected content, so a
 * later call also includes fragments added in between.
 */
using System.Text;

namespace Bridelor.Documentation.Template;

internal class HtmlTemplateBuilder
{
    /// <summary>
    /// This one flag controls both the script tag and the initialize call, so the two are emitted
    /// together or not at all.
    /// </summary>
    private bool _addMermaidJs = false;
    /// <summary>
    /// Each fragment is added on its own line, in the order it was added.
    /// </summary>
    private StringBuilder _htmlContent = new StringBuilder();
    
    public HtmlTemplateBuilder()
    {
    }

    public HtmlTemplateBuilder AddMermaidJs()
    {
        _addMermaidJs = true;
        return this;
    }
    public HtmlTemplateBuilder AddHtmlContent(string htmlContent)
    {
        _htmlContent.AppendLine(htmlContent);
        return this;
    }

    public string ToHtmlPage()
    {
        var htmlSb = new StringBuilder();
        htmlSb.AppendLine(@"<!DOCTYPE html>");
        htmlSb.AppendLine(@"<html>");
        htmlSb.AppendLine("<head>");
        htmlSb.AppendLine(@"    <meta charset=""utf-8"">");
        if (_addMermaidJs)
        {
            // The path is relative, so the page only finds Mermaid if mermaid.min.js sits in a
            // Resource folder next to wherever the page is loaded from.
            htmlSb.AppendLine(@"    <script src=""Resource\mermaid.min.js""></script>");
        }
        // The script element is always emitted and is simply empty when Mermaid is off.
        htmlSb.AppendLine("    <script>");
        if (_addMermaidJs)
        {
            // With startOnLoad, Mermaid renders elements with class "mermaid" once the page has
            // loaded.
            htmlSb.AppendLine("        mermaid.initialize({ startOnLoad: true });");
        }
        htmlSb.AppendLine("    </script>");
        htmlSb.AppendLine("    <style>");
        htmlSb.AppendLine("        body {");
        htmlSb.AppendLine("            font-family: Arial;");
        htmlSb.AppendLine("            padding: 2rem;");
        htmlSb.AppendLine("        }");
        // The heading rules go into the same style block, between the body rule and the .mermaid
        // rule.
        htmlSb.AppendLine(GetHeaderFormat());
        htmlSb.AppendLine("        .mermaid {");
        htmlSb.AppendLine("            text-align: center;");
        htmlSb.AppendLine("        }");
        htmlSb.AppendLine("    </style>");
        htmlSb.AppendLine("</head>");
        htmlSb.AppendLine("<body>");
        // Fragments are inserted as raw HTML without escaping, so callers must pass valid markup.
        htmlSb.AppendLine(_htmlContent.ToString());
        htmlSb.AppendLine("</body>");
        htmlSb.AppendLine("</html>");
        return htmlSb.ToString();
    }

    /// <summary>
    /// h1 to h3 each get their own size and colour, with h1 underlined and h3 italic and indented.
    /// The remaining levels share one plain 12pt style.
    /// </summary>
    private string GetHeaderFormat()
    {
        var htmlSb = new StringBuilder();
        htmlSb.AppendLine("h1 {");
        htmlSb.AppendLine("     font-size: 24pt;");
        htmlSb.AppendLine("     font-weight: bold;");
        htmlSb.AppendLine("     margin-top: 30px;");
        htmlSb.AppendLine("     margin-bottom: 10px;");
        htmlSb.AppendLine("     color: #2e74b5;");
        htmlSb.AppendLine("     border-bottom: 2px solid #ccc;");
        htmlSb.AppendLine("     padding-bottom: 5px;");
        htmlSb.AppendLine("}");
        htmlSb.AppendLine("");
        htmlSb.AppendLine("h2 {");
        htmlSb.AppendLine("     font-size: 18pt;");
        htmlSb.AppendLine("     font-weight: bold;");
        htmlSb.AppendLine("     margin-top: 25px;");
        htmlSb.AppendLine("     margin-bottom: 8px;");
        htmlSb.AppendLine("     color: #5b9bd5;");
        htmlSb.AppendLine("}");
        htmlSb.AppendLine("");
        htmlSb.AppendLine("h3 {");
        htmlSb.AppendLine("     font-size: 14pt;");
        htmlSb.AppendLine("     font-weight: bold;");
        htmlSb.AppendLine("     font-style: italic;");
        htmlSb.AppendLine("     margin-top: 20px;");
        htmlSb.AppendLine("     margin-bottom: 6px;");
        htmlSb.AppendLine("     color: #4472c4;");
        htmlSb.AppendLine("     padding-left: 20px;");
        htmlSb.AppendLine(" }");
        htmlSb.AppendLine("");
        htmlSb.AppendLine("h4, h5, h6, h7, h8 {");
        htmlSb.AppendLine("     font-size: 12pt;");
        htmlSb.AppendLine("     font-weight: normal;");
        htmlSb.AppendLine("     margin-top: 10px;");
        htmlSb.AppendLine("     margin-bottom: 5px;");
        htmlSb.AppendLine("     color: #333;");
        htmlSb.AppendLine("}");
        return htmlSb.ToString();
    }
    
}
