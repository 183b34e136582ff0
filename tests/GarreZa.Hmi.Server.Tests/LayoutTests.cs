/*
 * Renders MainLayout around CurrentProcessAlarms and checks its header, navigation links and body,
 * then switches the language through the selection box and checks that culture, local storage and
 * resources follow.
 */
using System.Globalization;
using Bunit;
using GarreZa.Hmi.Server.Alarms.Pages;
using GarreZa.Hmi.Server.Service;
using GarreZa.Hmi.Server.Shared.Pages;
using GarreZa.Hmi.Server.Shared.Resources;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Hmi.Server.Tests;

public class LayoutTests : HmiTestContext
{
    [Fact]
    public void LayoutShowsHeaderNavigationAndSwitchesTheLanguage()
    {
        var layout = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { b.OpenComponent<CurrentProcessAlarms>(0); b.CloseComponent(); })));

        Assert.Equal("GarreZa HMI", layout.Find(".header-title").TextContent);
        Assert.Equal(["/", "bridelorDiagnose", "alarmList", "bridelorConfiguration"], layout.FindAll("nav a").Select(a => a.GetAttribute("href")));
        Assert.Contains("Alarm list", layout.Find("main").TextContent);

        var languages = Services.GetRequiredService<IHmiLanguageService>();
        try
        {
            // LCID 1031 is German (Germany); the language service is expected to turn it into
            // de-DE.
            layout.Find("#languageSelection").Change("1031");

            Assert.Equal("de-DE", languages.CurrentLanguage.Culture.Name);
            Assert.Equal("de-DE", CultureInfo.DefaultThreadCurrentUICulture!.Name);
            Assert.Contains(JSInterop.Invocations, i => i.Identifier == "localStorage.setItem");
            Assert.Equal("Alarmliste", HmiResource.ResourceManager.GetString("AlarmList", languages.CurrentLanguage.Culture));
        }
        finally
        {
            // Sets English (1033) back even after a failed assert, because the default thread UI
            // culture the change reached is process-wide.
            languages.Set(languages.Get("1033")!);
        }
    }
}
