/*
 * Holds one clipboard content record and replaces it on every Copy call. Each call sets the
 * content type that matches the single list or value it fills in, so the other members stay null.
 */
using Bridelor.Project.Model.Dto;
using GarreZa.Features.ProjectClipboard.Model;
using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Features.ProjectClipboard.Service;

/// <summary>
/// The studio's own clipboard for project items; each copy replaces what it held.
/// </summary>
internal class ClipboardController : IClipboardController
{
    /// <summary>
    /// Starts as an empty content whose type is Empty and whose lists are null.
    /// </summary>
    private ClipboardContent _content = new();

    public ClipboardContent GetContent() => _content;

    /// <summary>
    /// ToList copies the list, so later changes to the caller's list don't reach the clipboard.
    /// </summary>
    public void Copy(List<ParameterDto> parameter) =>
        _content = new ClipboardContent { ContentType = ClipboardContentType.Parameters, Parameters = parameter.ToList() };

    public void Copy(List<CmzDto> cmzs) =>
        _content = new ClipboardContent { ContentType = ClipboardContentType.Cmz, Cmzs = cmzs.ToList() };

    public void Copy(ContextMenuInfo contextMenuInfo) =>
        _content = new ClipboardContent { ContentType = ClipboardContentType.ContextMenueInfo, ContextMenuInfo = contextMenuInfo };

    public void Copy(List<ProcessValueConnectionDto> processValueConnections) =>
        _content = new ClipboardContent { ContentType = ClipboardContentType.ProcessValueConnections, ProcessValueConnections = processValueConnections.ToList() };
}
