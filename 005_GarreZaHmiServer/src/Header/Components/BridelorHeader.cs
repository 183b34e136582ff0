/*
 * The markup is built by hand in BuildRenderTree. On init the component subscribes to the alarm
 * service's OnUpdate and reads HeaderAlarm; every update reads it again and re-renders, and
 * Dispose unsubscribes so that the service no longer calls into a removed component.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using GarreZa.Hmi.Plugin.Services;
using GarreZa.Hmi.Server.Alarms.Components;
using GarreZa.Hmi.Server.Alarms.Model;
using GarreZa.Hmi.Server.Alarms.Service;
using GarreZa.Hmi.Server.Service;
using GarreZa.Hmi.Server.Shared.Resources;

namespace GarreZa.Hmi.Server.Header.Components;

/// <summary>
/// Page header: the HMI title, the most severe current alarm and the language selection. A chosen
/// language is kept in the browser and the page is loaded again in it.
/// </summary>
public class BridelorHeader : ComponentBase, IDisposable
{
    public const string LanguageCacheKey = "hmi_language_code";

    [Inject] private IStringLocalizer<HmiResource> _localizer { get; set; } = null!;
    [Inject] private IAlarmService _alarmService { get; set; } = null!;
    [Inject] private IHmiLanguageService _hmiLanguageService { get; set; } = null!;
    [Inject] private ICachingService _cachingService { get; set; } = null!;
    [Inject] private NavigationManager _navigationManager { get; set; } = null!;

    private Alarm? _headerAlarm;

    protected override async Task OnInitializedAsync()
    {
        // Subscribing before the first read means an update that arrives while that await runs
        // still leads to a fresh read.
        _alarmService.OnUpdate += OnAlarmsUpdated;
        _headerAlarm = await _alarmService.HeaderAlarm;
    }

    private void OnAlarmsUpdated()
    {
        // OnUpdate can be raised outside the renderer's context; InvokeAsync moves the read and
        // StateHasChanged onto it.
        _ = InvokeAsync(async () =>
        {
            _headerAlarm = await _alarmService.HeaderAlarm;
            StateHasChanged();
        });
    }

    private async Task SelectLanguage(ChangeEventArgs e)
    {
        // The select's value is the chosen option's LcidCode; a code the service does not know
        // changes nothing.
        var language = _hmiLanguageService.Get(e.Value?.ToString() ?? string.Empty);
        if (language is null)
        {
            return;
        }

        _hmiLanguageService.Set(language);
        // The code is stored before navigating, because the forced reload of the same address ends
        // this component.
        await _cachingService.SetAsync(LanguageCacheKey, language.LcidCode);
        _navigationManager.NavigateTo(_navigationManager.Uri, true);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each sequence number is a fixed constant tied to its place in the code, which Blazor's
        // diffing relies on; the loop repeats 11 to 14 for every option.
        builder.OpenElement(0, "header");
        builder.AddAttribute(1, "class", "header-theme");
        builder.OpenElement(2, "span");
        builder.AddAttribute(3, "class", "header-title");
        builder.AddContent(4, _localizer["GarreZaHmi"].Value);
        builder.CloseElement();
        if (_headerAlarm is not null)
        {
            builder.OpenComponent<LastActiveAlarmComponent>(5);
            builder.AddAttribute(6, "LastActiveAlarm", _headerAlarm);
            builder.CloseComponent();
        }
        builder.OpenElement(7, "select");
        builder.AddAttribute(8, "id", "languageSelection");
        builder.AddAttribute(9, "class", "header-language");
        builder.AddAttribute(10, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SelectLanguage));
        foreach (var language in _hmiLanguageService.SupportedLanguages)
        {
            builder.OpenElement(11, "option");
            builder.AddAttribute(12, "value", language.LcidCode);
            // Only the option of the current language renders as selected.
            builder.AddAttribute(13, "selected", language == _hmiLanguageService.CurrentLanguage);
            builder.AddContent(14, language.DisplayName);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }

    public void Dispose()
    {
        _alarmService.OnUpdate -= OnAlarmsUpdated;
    }
}
