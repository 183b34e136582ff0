/*
 * An export button for a typed list. Clicking hands Payload, Filename and FileFormat from
 * ExportComponent to the file download service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarreZa.Hmi.Server.VelreNia.Shared.Component.Types;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public class CollectionExportComponent<T> : ExportComponent
{
    protected override async Task OnClick()
    {
        // The as cast yields null for a null Payload or for any object that is not a List<T>. In
        // that case the click does nothing.
        List<T>? collection = Payload as List<T>;
        if (collection != null)
        {
            await _fileDownloadService.DownloadAsync(Filename, FileFormat, collection);
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, new RenderFragment(base.BuildRenderTree));
    }
}
