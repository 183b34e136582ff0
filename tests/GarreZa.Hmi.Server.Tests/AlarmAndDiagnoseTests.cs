/*
 * Drives the alarm list, the Diagnose page and the notification service through bUnit, on the
 * services that HmiTestContext registers and starts. Every change is made from outside the pages.
 * The connection is cut by swapping the simulation folder for a file, log files are written into
 * the application-data folder, and buttons are clicked. Results that arrive by polling are awaited
 * with WaitForAssertion, and the Diagnose page is rendered again before each plain markup check.
 */
using System.IO.Compression;
using Bunit;
using GarreZa.Hmi.Server.Alarms.Pages;
using GarreZa.Hmi.Server.Shared.Pages;
using GarreZa.Hmi.Server.UserDefined.Pages;
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.Hmi.Server.Shared.Resources;
using GarreZa.Hmi.Server.VelreNia.Diagnose.Pages;
using GarreZa.Hmi.Server.VelreNia.Notification.Factory;
using GarreZa.Hmi.Server.VelreNia.Notification.Service;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Hmi.Server.Tests;

public class AlarmAndDiagnoseTests : HmiTestContext
{
    /// <summary>
    /// Upper bound for each WaitForAssertion, because the connection state and the values change on
    /// the HMI's own schedule.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

    [Fact]
    public void LostConnectionStandsInTheAlarmListUntilTheConnectionIsBack()
    {
        // The alarm list is rendered as the layout's body, so its table is looked up inside the
        // layout's markup.
        var layout = Render<MainLayout>(p => p.Add(l => l.Body, (RenderFragment)(b => { b.OpenComponent<CurrentProcessAlarms>(0); b.CloseComponent(); })));
        var diagnose = Render<Diagnose>();

        // Moves the simulation folder aside and writes a file under its name; leaving the block
        // deletes the file and moves the folder back.
        using (BreakSimulatedConnection())
        {
            layout.WaitForAssertion(() => Assert.Contains("Server connection: Disconnected", layout.Find("#alarmListComponentTable").TextContent), Wait);
            // Renders again so the markup shows the status at this moment rather than at first
            // render.
            diagnose.Render();
            Assert.Contains("Status : Disconnected", diagnose.Markup);
            Assert.False(diagnose.Find("button").HasAttribute("disabled"));
        }

        // Runs after the folder is back; after the click, the alarm entry must go away and the
        // status must read Connected.
        diagnose.Find("button").Click();
        layout.WaitForAssertion(() => Assert.DoesNotContain("Server connection", layout.Find("#alarmListComponentTable").TextContent), Wait);
        diagnose.Render();
        Assert.Contains("Status : Connected", diagnose.Markup);
    }

    [Fact]
    public void DiagnoseShowsSettingsVersionsIssuesAndPacksTheNewestLogs()
    {
        // On Unix, ApplicationData resolves through XDG_CONFIG_HOME, which HmiTestContext's module
        // initializer points at a temporary folder, so these logs stay out of the real profile.
        var logFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "VelreNia", "Logging");
        Directory.CreateDirectory(logFolder);
        // Four logs with strictly rising write times: the three newest are the last three written,
        // and the first one must be left out of the package.
        for (var day = 1; day <= 4; day++)
        {
            File.WriteAllText(Path.Combine(logFolder, $"2026-01-0{day}.log"), $"day {day}");
            File.SetLastWriteTime(Path.Combine(logFolder, $"2026-01-0{day}.log"), new DateTime(2026, 1, day));
        }

        var diagnose = Render<Diagnose>();

        Assert.Contains("Status : Connected", diagnose.Markup);
        Assert.Contains("SimulatedFromFile", diagnose.Markup);
        Assert.Contains("{4E62338E-48A3-435F-85F8-1E588036B7E8}", diagnose.Markup);
        Assert.Contains("GarreZa.Hmi.Server", diagnose.Markup);
        Assert.Contains("localhost", diagnose.Markup);
        Assert.NotEmpty(diagnose.FindAll(".rz-data-grid, .rz-datatable"));

        diagnose.FindAll("button").Single(b => b.TextContent.Contains("Export Diagnose Package")).Click();

        var download = JSInterop.Invocations.Single(i => i.Identifier == "hmiDownloadFile");
        Assert.StartsWith("Diagnosepack_", (string)download.Arguments[0]!);
        Assert.Equal("application/zip", download.Arguments[1]);
        using var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String((string)download.Arguments[2]!)));
        // Takes the three newest files actually in the folder, instead of assuming that only the
        // four written above are there.
        var newest = new DirectoryInfo(logFolder).GetFiles().OrderByDescending(f => f.LastWriteTime).Take(3).Select(f => f.Name);
        Assert.Equal(newest.Order(), zip.Entries.Select(e => e.Name).Order());
        Assert.DoesNotContain(zip.Entries, e => e.Name == "2026-01-01.log");
    }

    [Fact]
    public void FatalNotificationReadsThatTheOperationFailed()
    {
        // The error configuration is copied with its Severity raised to Fatal.
        Services.GetRequiredService<INotificationService>().Notify(NotificationConfigurationFactory.CreateError() with { Severity = Severity.Fatal });
        var message = Services.GetRequiredService<INotificationImplementation>().Messages.Single();

        var content = Render(message.DetailContent(null!));

        Assert.Contains(HmiResource.ErrorDuringOperation, content.Markup);
    }

    [Fact]
    public void LampTestWritesThePlantsLampTestValue()
    {
        var diagnose = Render<Diagnose>();

        diagnose.FindAll("button").Single(b => b.TextContent.Trim() == "Start").Click();

        diagnose.WaitForAssertion(() => Assert.Contains("Status : Started", diagnose.Markup), Wait);
        var values = Render<TestPage>();
        values.WaitForAssertion(() => Assert.Contains("Plant.LampTest = True", values.Markup), Wait);
    }
}
