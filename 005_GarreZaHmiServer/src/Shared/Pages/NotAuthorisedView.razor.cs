/*
 * Renders the page at /NotAuthorisedView, shown in place of a page the user may not open. The top
 * row is a TitleBarComponent titled with the requested page's resource key. Below it, a centred
 * row places a large icon beside a localized title and description, both built by AddLabel as
 * LabelComponents with zeroed spacing.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.Shared.Pages
{
    [Route("/NotAuthorisedView")]
    public class NotAuthorisedView : Microsoft.AspNetCore.Components.ComponentBase
    {
        [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;

        /// <summary>
        /// Resource key of the page that was refused, forwarded unchanged as TitleResourceKey, so
        /// that page's title shows in the bar.
        /// </summary>
        [Parameter]
        public string RequestedPageTitleResorceKey { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row m-0 h-100 d-flex flex-column");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "row p-0 m-0");
            builder.OpenComponent<TitleBarComponent>(4);
            builder.AddAttribute(5, "Id", WellKnownElementIds.NotAuthorisedView_PageTitleLabelId);
            builder.AddAttribute(6, "TitleResourceKey", RequestedPageTitleResorceKey);
            builder.AddAttribute(7, "ClassString", "element-container-margin");
            builder.AddAttribute(8, "TitleClassString", "p-0 headline");
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row justify-content-center align-items-center d-flex flex-grow-1");
            // Static icon column emitted as one raw markup frame, because it has no dynamic
            // values.
            builder.AddMarkupContent(11, "<div class=\"col-auto\"><span class=\"notAuthorizedIcon iconSizeBig iconDark\" aria-hidden=\"true\"></span></div>");

            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "col-auto d-flex flex-column justify-content-center");
            // The grey inline colour sets this title apart from the description, which passes no
            // style.
            AddLabel(builder, WellKnownElementIds.NotAuthorisedView_TitleId, _localizer["NotAuthorizedTitle"].Value, "p-0 headline", "color: #999;");
            AddLabel(builder, WellKnownElementIds.NotAuthorisedView_DescriptionId, _localizer["NotAuthorized"].Value, "p-0 regular-item", null);
            builder.CloseElement();

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Sequence numbers here belong to this helper's call site and restart for each label.
        /// StyleString is set only when non-null, so otherwise the component keeps its own default.
        /// Margin, padding, border and outline widths are all forced to 0 so the label sits flush
        /// in the column.
        /// </summary>
        private static void AddLabel(RenderTreeBuilder builder, string id, string text, string classString, string? styleString)
        {
            builder.OpenComponent<LabelComponent>(0);
            builder.AddAttribute(1, "Id", id);
            builder.AddAttribute(2, "Text", text);
            builder.AddAttribute(3, "ClassString", classString);
            if (styleString != null)
            {
                builder.AddAttribute(4, "StyleString", styleString);
            }
            builder.AddAttribute(5, "Margin", 0);
            builder.AddAttribute(6, "Padding", 0);
            builder.AddAttribute(7, "BorderWidth", 0);
            builder.AddAttribute(8, "OutlineWidth", 0);
            builder.CloseComponent();
        }
    }
}
