/*
 * A button that fills the base class's additional-content slot with a StatusComponent showing
 * Icons and Led, and forwards clicks to its Click callback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Serilog;
using GarreZa.Hmi.Server.VelreNia.Shared.Model;

namespace GarreZa.Hmi.Server.Shared.Components.BaseComponents;

public class ButtonWithStatusComponent : ButtonBaseComponent
{
    [Parameter] public OperationMode Led { get; set; }
    [Parameter] public List<string> Icons { get; set; } = new List<string>();

    [Parameter] public EventCallback Click { get; set; }

    protected override async Task OnClick()
    {
        await Click.InvokeAsync();
    }

    protected override void OnInitialized()
    {
        ShowAdditionalContent = true;
        // Both values are set once at initialization, replacing anything passed for them at first
        // render. The fragment reads Icons and Led when it renders, so later updates to those
        // parameters still reach StatusComponent.
        AdditionalContent = builder =>
        {
            builder.OpenComponent<GarreZa.Hmi.Server.VelreNia.Shared.Component.StatusComponent>(0);
            builder.AddAttribute(1, "Icons", Icons);
            builder.AddAttribute(2, "Led", Led);
            builder.CloseComponent();
        };

        base.OnInitialized();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddContent(0, new RenderFragment(base.BuildRenderTree));
    }

}
