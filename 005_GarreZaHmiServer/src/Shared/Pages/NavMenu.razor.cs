/*
 * Keeps the navigation menu collapsible and re-renders it when the language service announces a
 * new language, so localized labels refresh.
 */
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
    public partial class NavMenu : ComponentBase, IDisposable
    {
        [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;

        [Inject] private IHmiLanguageService _hmiLanguageService { get; set; } = null!;

        private bool collapseNavMenu = true;

        /// <summary>
        /// Null when expanded, which leaves out the collapse class.
        /// </summary>
        private string? NavMenuCssClass => collapseNavMenu ? "collapse" : null;

        private bool _debug = false;

        private void ToggleNavMenu()
        {
            collapseNavMenu = !collapseNavMenu;
        }

        protected override void OnInitialized()
        {
            // Removed again in Dispose.
            _hmiLanguageService.OnLanguageSet += OnLanguageSet;

            base.OnInitialized();
        }

        private void OnLanguageSet()
        {
            // Marshalled to the renderer's context because the event may fire on another thread;
            // the returned task is not awaited.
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
    }
}
