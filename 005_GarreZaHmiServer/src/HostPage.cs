/*
 * Renders the whole HTML document of the site as one component, built by hand on the render tree.
 * The head gets meta tags, base href and stylesheets, then a HeadOutlet; the body gets the App
 * and, after it, the framework, Radzen and HMI scripts. HeadOutlet and App both get the
 * interactive server render mode.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace GarreZa.Hmi.Server
{
    /// <summary>
    /// The HTML document of every page: styles and scripts, then the App, prerendered on the server
    /// and interactive over the Blazor Server connection.
    /// </summary>
    public class HostPage : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The doctype goes in as raw markup ahead of the html element. The sequence numbers 0
            // to 8 are fixed literals, which the renderer uses to match frames between renders.
            builder.AddMarkupContent(0, "<!DOCTYPE html>");
            builder.OpenElement(1, "html");
            builder.AddAttribute(2, "lang", "en");
            builder.OpenElement(3, "head");
            builder.AddMarkupContent(4,
                "<meta charset=\"utf-8\" /><meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\" /><base href=\"/\" />" +
                "<link rel=\"stylesheet\" href=\"_content/Radzen.Blazor/css/default-base.css\" />" +
                "<link rel=\"stylesheet\" href=\"css/site.css\" /><link rel=\"stylesheet\" href=\"css/theme.css\" />");
            // HeadOutlet shows the head content that pages set, and it runs interactively so that
            // content can change after prerendering.
            builder.OpenComponent<HeadOutlet>(5);
            builder.AddComponentRenderMode(RenderMode.InteractiveServer);
            builder.CloseComponent();
            builder.CloseElement();
            builder.OpenElement(6, "body");
            builder.OpenComponent<App>(7);
            builder.AddComponentRenderMode(RenderMode.InteractiveServer);
            builder.CloseComponent();
            // The scripts come after App, so the body's markup precedes them.
            builder.AddMarkupContent(8,
                "<script src=\"_framework/blazor.web.js\"></script>" +
                "<script src=\"_content/Radzen.Blazor/Radzen.Blazor.js\"></script><script src=\"js/hmi.js\"></script>");
            builder.CloseElement();
            // The last two CloseElement calls close body and then html, balancing the OpenElement
            // calls.
            builder.CloseElement();
        }
    }
}
