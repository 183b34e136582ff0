/*
 * Routable page that shows a heading with an embedded iframe above a button, all inside html and
 * body elements. Clicking the button flips a private flag, and Blazor then re-renders the page, so
 * the heading and iframe appear and disappear on alternate clicks while the button always stays.
 */
#pragma warning disable 1591

namespace GarreZa.Hmi.Server.UserDefined.Pages
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
#nullable restore
#line 1 "C:/GarreZa.Hmi.Studio/GarreZa.Hmi.Server/UserDefined/Pages/Page_9FB5AA0F.razor"
using GarreZa.Hmi.Server.VelreNia.Shared.Component;

#line default
#line hidden
#nullable disable
    [Microsoft.AspNetCore.Components.RouteAttribute("/Page_9FB5AA0F")]
    public class Page_9FB5AA0F : Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "html");
            __builder.OpenElement(1, "body");
#nullable restore
#line 6 "C:/GarreZa.Hmi.Studio/GarreZa.Hmi.Server/UserDefined/Pages/Page_9FB5AA0F.razor"
     // _visible starts true, so the first render includes the heading and iframe; when it is
     // false, sequence 2 is skipped and only the button is emitted.
     if (_visible)
        {

#line default
#line hidden
#nullable disable
                __builder.AddMarkupContent(2, "<h1>The iframe element</h1>\r\n\t\t<iframe width=\"100%\" height=\"800\" src=\"https://www.google.com/search?igu=1\" title=\"Embedded Google\"></iframe>");
#nullable restore
#line 10 "C:/GarreZa.Hmi.Studio/GarreZa.Hmi.Server/UserDefined/Pages/Page_9FB5AA0F.razor"
        }

#line default
#line hidden
#nullable disable
            __builder.OpenElement(3, "button");
            // The callback is created with this component as its receiver, so Blazor calls
            // StateHasChanged after ToggleVisibility returns; that re-runs BuildRenderTree with
            // the new flag.
            __builder.AddAttribute(4, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, 
#nullable restore
#line 11 "C:/GarreZa.Hmi.Studio/GarreZa.Hmi.Server/UserDefined/Pages/Page_9FB5AA0F.razor"
                                 ToggleVisibility

#line default
#line hidden
#nullable disable
            ));
            __builder.AddContent(5, "Toggle Visibility");
            __builder.CloseElement();
            // These three closes match button, body and html in reverse order of opening and must
            // stay balanced with the opens.
            __builder.CloseElement();
            __builder.CloseElement();
        }
        #pragma warning restore 1998
#nullable restore
#line 59 "C:/GarreZa.Hmi.Studio/GarreZa.Hmi.Server/UserDefined/Pages/Page_9FB5AA0F.razor"
 
    private bool _visible = true;

    private void ToggleVisibility()
    {
        // Each call inverts the flag: true becomes false and hides the iframe on the next render,
        // and false becomes true and shows it again.
        _visible = !_visible;
    }

#line default
#line hidden
#nullable disable
    }
}
#pragma warning restore 1591
