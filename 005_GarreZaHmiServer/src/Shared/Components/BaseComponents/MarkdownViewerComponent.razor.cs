/*
 * Reads a Markdown file below the host's content root whenever parameters are set, converts it to
 * HTML with Markdig and renders that HTML inside a div that scrolls on overflow.
 */
using Markdig;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>Shows a Markdown file, its path taken from the content root, as HTML.</summary>
public class MarkdownViewerComponent : ComponentBase
{
    [Inject] private IWebHostEnvironment _environment { get; set; } = null!;

    [Parameter] public string FilePath { get; set; } = string.Empty;

    private string _html = string.Empty;

    protected override void OnParametersSet()
    {
        var path = Path.Combine(_environment.ContentRootPath, FilePath);
        // A missing file gives empty content instead of an error. An existing file is read again
        // on every parameter update.
        _html = File.Exists(path) ? Markdown.ToHtml(File.ReadAllText(path)) : string.Empty;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", Id);
        builder.AddAttribute(2, "class", ("markdown-viewer " + ControlClass).Trim());
        builder.AddAttribute(3, "style", $"{DimensionStyle} {ControlStyle} overflow: auto;".Trim());
        // The HTML is added as markup, so its tags render as elements instead of appearing as
        // text.
        builder.AddMarkupContent(4, _html);
        builder.CloseElement();
    }
}
