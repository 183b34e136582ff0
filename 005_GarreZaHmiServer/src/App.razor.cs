/*
 * Builds the application's root component tree in code: an error boundary wraps cascading
 * authentication state, which wraps the router. Matched routes render through an authorizing route
 * view with the main layout. While authorization runs it shows a localized progress label, and
 * when access is denied it shows a denial view keyed by the page type's name. Unmatched routes
 * show a localized not-found page, and errors caught by the boundary are only logged, by exception
 * kind. After the first render the component reads a stored language code from the caching service
 * and, when the language service returns a language for it, makes that language current.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using GarreZa.Hmi.Plugin.Services;
using GarreZa.Hmi.Server.Service;
using GarreZa.Hmi.Common;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.Shared.Pages;
using GarreZa.Hmi.Server.Shared.Components.BaseComponents;


namespace GarreZa.Hmi.Server
{
    public class App : Microsoft.AspNetCore.Components.ComponentBase
    {
        /// <summary>
        /// Filled by injection before rendering; the default! initializers only silence nullable
        /// warnings and are replaced.
        /// </summary>
        [Inject] private ILogger<App> _logger { get; set; } = default!;
        [Inject] private IHmiLanguageService _hmiLanguageService { get; set; } = default!;
        [Inject] private ICachingService _localStorage { get; set; } = default!;
        [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = default!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers 0 to 43 are fixed per call site and rise in source order across the
            // nested fragments; the renderer compares them between renders to diff the tree, so
            // keep them constant literals when editing.
            builder.OpenComponent<ErrorBoundary>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(boundaryBuilder =>
            {
                boundaryBuilder.OpenComponent<CascadingAuthenticationState>(2);
                boundaryBuilder.AddAttribute(3, "ChildContent", (RenderFragment)(stateBuilder =>
                {
                    stateBuilder.OpenComponent<Router>(4);
                    stateBuilder.AddAttribute(5, "AppAssembly", typeof(App).Assembly);
                    // Invoked with the matched route's data, which the nested NotAuthorized
                    // fragment below also captures.
                    stateBuilder.AddAttribute(6, "Found", (RenderFragment<RouteData>)(routeData => foundBuilder =>
                    {
                        foundBuilder.OpenComponent<AuthorizeRouteView>(7);
                        foundBuilder.AddAttribute(8, "RouteData", routeData);
                        foundBuilder.AddAttribute(9, "DefaultLayout", typeof(MainLayout));
                        foundBuilder.AddAttribute(10, "NotAuthorized", (RenderFragment<AuthenticationState>)(context => notAuthorizedBuilder =>
                        {
                            // Removes every occurrence of Page and View from the page type name to
                            // form a resource key, e.g. SettingsPage becomes Settings and
                            // AlarmViewPage becomes Alarm.
                            string pageTitleKey = routeData.PageType.Name.Replace("Page", "").Replace("View", "");
                            notAuthorizedBuilder.OpenComponent<NotAuthorisedView>(11);
                            // The attribute name must match the parameter declared on
                            // NotAuthorisedView, spelling included.
                            notAuthorizedBuilder.AddAttribute(12, "RequestedPageTitleResorceKey", pageTitleKey);
                            notAuthorizedBuilder.CloseComponent();
                        }));
                        foundBuilder.AddAttribute(13, "Authorizing", (RenderFragment)(authorizingBuilder =>
                        {
                            authorizingBuilder.AddMarkupContent(14, "<div class=\"row p-0 element-container-margin\"></div>\r\n                            ");
                            authorizingBuilder.OpenElement(15, "div");
                            authorizingBuilder.AddAttribute(16, "class", "row column-padding element-container-margin");
                            authorizingBuilder.OpenComponent<LabelComponent>(17);
                            // The localized text is looked up each time this fragment renders, so
                            // it follows the current UI culture.
                            authorizingBuilder.AddAttribute(18, "Text", (string)_localizer["AuthenticationInProgress"]);
                            authorizingBuilder.AddAttribute(19, "ClassString", "p-0 headline");
                            authorizingBuilder.AddAttribute(20, "Margin", -1);
                            authorizingBuilder.AddAttribute(21, "Padding", -1);
                            authorizingBuilder.AddAttribute(22, "BorderWidth", -1);
                            authorizingBuilder.AddAttribute(23, "OutlineWidth", -1);
                            authorizingBuilder.CloseComponent();
                            authorizingBuilder.CloseElement();
                        }));
                        // Closes AuthorizeRouteView; FocusOnNavigate follows as a sibling and
                        // moves focus to the first h1 after navigation.
                        foundBuilder.CloseComponent();
                        foundBuilder.AddMarkupContent(24, "\r\n                    ");
                        foundBuilder.OpenComponent<FocusOnNavigate>(25);
                        foundBuilder.AddAttribute(26, "RouteData", routeData);
                        foundBuilder.AddAttribute(27, "Selector", "h1");
                        foundBuilder.CloseComponent();
                    }));
                    // Used when no routable component matches the URL; the page title and the
                    // label both come from localized resources, and the label renders inside
                    // MainLayout.
                    stateBuilder.AddAttribute(28, "NotFound", (RenderFragment)(notFoundBuilder =>
                    {
                        notFoundBuilder.OpenComponent<PageTitle>(29);
                        notFoundBuilder.AddAttribute(30, "ChildContent", (RenderFragment)(titleBuilder =>
                        {
                            titleBuilder.AddContent(31, (string)_localizer["NotFound"]);
                        }));
                        notFoundBuilder.CloseComponent();
                        notFoundBuilder.AddMarkupContent(32, "\r\n                    ");
                        notFoundBuilder.OpenComponent<LayoutView>(33);
                        notFoundBuilder.AddAttribute(34, "Layout", typeof(MainLayout));
                        notFoundBuilder.AddAttribute(35, "ChildContent", (RenderFragment)(layoutBuilder =>
                        {
                            layoutBuilder.OpenComponent<LabelComponent>(36);
                            layoutBuilder.AddAttribute(37, "Text", (string)_localizer["PageNotFound"]);
                            layoutBuilder.AddAttribute(38, "ClassString", "p-0 headline");
                            layoutBuilder.AddAttribute(39, "Margin", -1);
                            layoutBuilder.AddAttribute(40, "Padding", -1);
                            layoutBuilder.AddAttribute(41, "BorderWidth", -1);
                            layoutBuilder.AddAttribute(42, "OutlineWidth", -1);
                            layoutBuilder.CloseComponent();
                        }));
                        notFoundBuilder.CloseComponent();
                    }));
                    stateBuilder.CloseComponent();
                }));
                boundaryBuilder.CloseComponent();
            }));
            // Nothing is written to errorBuilder, so once the boundary catches an exception the
            // region it wraps renders empty and only the log records the failure.
            builder.AddAttribute(43, "ErrorContent", (RenderFragment<Exception>)(exception => errorBuilder =>
            {
                // The specific exception kinds are tested first so each gets its own log message;
                // any other exception falls through to the generic entry.
                if (exception is ObjectDisposedException disposedException)
                {
                    _logger.LogError("{Name} ObjectDisposed Error : {Message}", disposedException.ObjectName, disposedException.Message);
                    return;
                }
                if (exception is HubException hubException)
                {
                    _logger.LogError("SignalR Error: {Message}", hubException.Message);
                    return;
                }
                _logger.LogError("Error: {Message}", exception.Message);
            }));
            builder.CloseComponent();
        }

        // This method is called after each render of the component
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // During the initial rendering phase, check if this is the first time the component is being rendered
            if (firstRender)
            {
                // Get the preferred language code from local storage or default to an empty string
                string preferredLanguageCode = await GetPreferredLanguageCodeAsync();

                // If the preferred language code is not empty, set the preferred language
                if (!string.IsNullOrEmpty(preferredLanguageCode))
                {
                    // Runs only after the first render, so that render uses whichever language was
                    // current beforehand.
                    SetPreferredLanguage(preferredLanguageCode);
                }
            }

            await base.OnAfterRenderAsync(firstRender);
        }

        // This method gets the preferred language code from local storage or defaults to an empty string if it is not set
        private async Task<string> GetPreferredLanguageCodeAsync()
        {
            // string.Empty is the fallback value passed to the caching service, and the caller
            // treats an empty result as no stored preference.
            var preferredLanguageCode = await _localStorage.GetAsync<string>("hmi_language_code", string.Empty);
            return preferredLanguageCode;
        }

        // This method sets the preferred language
        private void SetPreferredLanguage(string preferredLanguageCode)
        {
            // When Get returns null, Set is skipped and the current language stays as it was.
            var language = _hmiLanguageService.Get(preferredLanguageCode);
            if (language != null)
            {
                _hmiLanguageService.Set(language);
            }
        }
    }
}
