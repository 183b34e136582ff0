using Bridelor.Project.Model.Dto;
using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Features.ProjectClipboard.Model;

/// <summary>
/// What the studio's clipboard holds: one kind of item at a time, the others are null.
/// </summary>
internal record ClipboardContent
{
    public ClipboardContentType ContentType { get; init; } = ClipboardContentType.Empty;

    public IReadOnlyList<ParameterDto>? Parameters { get; init; }

    public IReadOnlyList<CmzDto>? Cmzs { get; init; }

    public ContextMenuInfo? ContextMenuInfo { get; init; }

    public IReadOnlyList<ProcessValueConnectionDto>? ProcessValueConnections { get; init; }
}
