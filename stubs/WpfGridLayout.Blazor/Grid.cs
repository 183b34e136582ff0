// Small working replacement for the WpfGridLayout.Blazor library (not served): a WPF-style grid of
// row and column definitions laid out as a CSS grid.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace WpfGridLayout.Blazor;

/// <summary>
/// The definitions register with the grid they are rendered in; a width or height of a number is in
/// pixels, "Auto" sizes to the content, "*" or none takes a share of the rest.
/// </summary>
public class Grid : ComponentBase
{
    private readonly List<string?> _rows = new();
    private readonly List<string?> _columns = new();

    [Parameter] public RenderFragment? RowDefinitions { get; set; }
    [Parameter] public RenderFragment? ColumnDefinitions { get; set; }
    [Parameter] public RenderFragment? Content { get; set; }

    internal void AddRow(string? height) { _rows.Add(height); StateHasChanged(); }

    internal void AddColumn(string? width) { _columns.Add(width); StateHasChanged(); }

    private static string Track(string? size) => size switch
    {
        null or "" or "*" => "1fr",
        "Auto" or "auto" => "auto",
        _ when size.EndsWith('*') => $"{size.TrimEnd('*')}fr",
        _ => $"{size}px"
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<Grid>>(0);
        builder.AddAttribute(1, "Value", this);
        builder.AddAttribute(2, "IsFixed", true);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(inner =>
        {
            inner.AddContent(4, RowDefinitions);
            inner.AddContent(5, ColumnDefinitions);
            inner.OpenElement(6, "div");
            inner.AddAttribute(7, "class", "wpf-grid");
            inner.AddAttribute(8, "style",
                $"display: grid; grid-template-rows: {string.Join(" ", _rows.Select(Track))}; grid-template-columns: {string.Join(" ", _columns.Select(Track))};");
            inner.AddContent(9, Content);
            inner.CloseElement();
        }));
        builder.CloseComponent();
    }
}

public class RowDefinition : ComponentBase
{
    [CascadingParameter] public Grid? Grid { get; set; }
    [Parameter] public string? Height { get; set; }

    protected override void OnInitialized() => Grid?.AddRow(Height);
}

public class ColumnDefinition : ComponentBase
{
    [CascadingParameter] public Grid? Grid { get; set; }
    [Parameter] public string? Width { get; set; }

    protected override void OnInitialized() => Grid?.AddColumn(Width);
}

/// <summary>A cell content placed at its row and column (counted from 1), spanning as given.</summary>
public class GridElement : ComponentBase
{
    [Parameter] public int Row { get; set; } = 1;
    [Parameter] public int Column { get; set; } = 1;
    [Parameter] public int RowSpan { get; set; } = 1;
    [Parameter] public int ColumnSpan { get; set; } = 1;
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "style", $"grid-row: {Row} / span {RowSpan}; grid-column: {Column} / span {ColumnSpan};");
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}
