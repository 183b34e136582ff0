/*
 * Turns the inherited button into a file export. A click passes Filename, FileFormat and Payload
 * to the injected download service, and rendering reuses the inherited button markup unchanged.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

/// <summary>A button that hands its payload to the browser as a file of the given format.</summary>
public class ExportComponent : ButtonBaseComponent
{
    [Inject] protected IFileDownloadService _fileDownloadService { get; set; } = null!;

    [Parameter] public object? Payload { get; set; }
    [Parameter] public string Filename { get; set; } = "export";
    [Parameter] public WellKnownFileFormat FileFormat { get; set; }

    protected override async Task OnClick()
    {
        // Without a payload a click does nothing, so no download is started.
        if (Payload is not null)
        {
            await _fileDownloadService.DownloadAsync(Filename, FileFormat, Payload);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Wrapping base.BuildRenderTree in a fragment draws the inherited button as this
        // component's content.
        builder.AddContent(0, new RenderFragment(base.BuildRenderTree));
    }
}
