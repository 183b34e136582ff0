using System.Collections.Generic;
using Calsavex.AppFactory;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Dto;
using GarreZa.Features.ProjectClipboard.Model;
using GarreZa.Pages.SolutionExplorer.View;

namespace GarreZa.Features.ProjectClipboard.Service;

internal interface IClipboardController : IUIController
{
    /// <summary>
    /// Gets the field current content.
    /// </summary>
    /// <returns></returns>
    ClipboardContent GetContent();

    /// <summary>
    /// Copy a parameter in the Project clipboard
    /// </summary>
    /// <param name="parameter"></param>
    void Copy(List<ParameterDto> parameter);

    /// <summary>
    /// Each Copy overload replaces the clipboard content with one kind of item, matching
    /// ClipboardContentType.
    /// </summary>
    void Copy(List<CmzDto> cmzs);
    

    void Copy(ContextMenuInfo contextMenuInfo);

    void Copy(List<ProcessValueConnectionDto> processValueConnections);
}
