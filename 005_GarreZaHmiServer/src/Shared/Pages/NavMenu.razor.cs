using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Plugin.Model.WellKnown;
using GarreZa.Hmi.Server.Service;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.Shared.Pages
{
    /// <summary>
    /// Side navigation with fixed links. It re-renders when the UI language changes so the labels
    /// update.
    /// </summary>
    public class NavMenu : ComponentBase, IDisposable
    {
        private const string CssScope = "b-sl0bwpk172";

        [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;

        [Inject] private IHmiLanguageService _hmiLanguageService { get; set; } = null!;

        /// <summary>
        /// Starts collapsed; a click anywhere in the menu container toggles it.
        /// </summary>
        private bool collapseNavMenu = true;

        private string? NavMenuCssClass => collapseNavMenu ? "collapse" : null;

        /// <summary>
        /// Never set true here, so the extra test links stay hidden.
        /// </summary>
        private bool _debug = false;

        private void ToggleNavMenu()
        {
            collapseNavMenu = !collapseNavMenu;
        }

        protected override void OnInitialized()
        {
            _hmiLanguageService.OnLanguageSet += OnLanguageSet;

            base.OnInitialized();
        }

        /// <summary>
        /// May be raised off the renderer thread, so StateHasChanged goes through InvokeAsync.
        /// </summary>
        private void OnLanguageSet()
        {
            InvokeAsync(() =>
            {
                StateHasChanged();
            });
        }

        public void Dispose()
        {
            if (_hmiLanguageService != null)
            {
                _hmiLanguageService.OnLanguageSet -= OnLanguageSet;
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // When expanded the class is null, which gives " navigation-theme" with a leading
            // space.
            builder.AddAttribute(1, "class", NavMenuCssClass + " navigation-theme");
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleNavMenu));
            builder.AddAttribute(3, CssScope);

            builder.OpenElement(4, "nav");
            builder.AddAttribute(5, "class", "flex-column nav-menu");
            builder.AddAttribute(6, CssScope);

            // Only the root link matches the full URL; otherwise it would show as active on every
            // page.
            AddNavItem(builder, WellKnownElementIds.Navigation_HomeLinkId, "/", "homeIcon", true);
            AddNavItem(builder, WellKnownElementIds.Navigation_DiagnoseLinkId, "bridelorDiagnose", "searchIcon");
            AddNavItem(builder, WellKnownElementIds.Navigation_AlarmListLinkId, "alarmList", "alarmIcon");
            AddNavItem(builder, WellKnownElementIds.Navigation_HmiConfigurationLinkId, "bridelorConfiguration", "cogIcon");

            if (_debug)
            {
                AddNavItem(builder, null, "testDataSetupPage", "testIcon");
                AddNavItem(builder, null, "154C9ABC", "customPageIcon");
                AddNavItem(builder, null, "Page_9FB5AA0F", "customPageIcon");
            }

            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// The sequence numbers stay constant even for attributes that are skipped, so the renderer
        /// can diff the repeated items by their position in the code.
        /// </summary>
        private static void AddNavItem(RenderTreeBuilder builder, string? id, string href, string iconClass, bool matchAll = false)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "nav-item");
            builder.AddAttribute(2, CssScope);

            builder.OpenComponent<NavLink>(3);
            if (id != null)
            {
                builder.AddAttribute(4, "id", id);
            }
            builder.AddAttribute(5, "class", "nav-link");
            builder.AddAttribute(6, "href", href);
            if (matchAll)
            {
                builder.AddAttribute(7, "Match", NavLinkMatch.All);
            }
            // The markup carries the scope attribute by hand, because raw markup does not get
            // scoped CSS attributes.
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(9,
                $"<div class=\"nav-icon\" {CssScope}><span class=\"{iconClass} iconSizeNav iconColorNav\" aria-hidden=\"true\" {CssScope}></span></div>")));
            builder.CloseComponent();

            builder.CloseElement();
        }
    }
}
