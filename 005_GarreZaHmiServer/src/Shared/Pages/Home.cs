using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;

namespace GarreZa.Hmi.Server.Shared.Pages;

/// <summary>
/// The page at the root address, which the nav menu's Home link opens: the HMI's title as the
/// header shows it.
/// </summary>
[Route("/")]
public class Home : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row m-0 p-0");
        builder.OpenComponent<TitleBarComponent>(2);
        builder.AddAttribute(3, "Id", WellKnownElementIds.HomePage_HeadlineLabelId);
        builder.AddAttribute(4, "TitleResourceKey", "GarreZaHmi");
        builder.AddAttribute(5, "ClassString", "element-container-margin");
        builder.AddAttribute(6, "TitleClassString", "p-0 headline");
        builder.CloseComponent();
        builder.CloseElement();
    }
}
