/*
 * A concrete button that forwards the base button's click to its Click callback and renders
 * exactly the base layout by wrapping base.BuildRenderTree as a fragment.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public class ButtonComponent : ButtonBaseComponent
{
    [Parameter] public EventCallback Click { get; set; }

    protected override async Task OnClick()
    {
        await Click.InvokeAsync();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, new RenderFragment(base.BuildRenderTree));
    }

}
