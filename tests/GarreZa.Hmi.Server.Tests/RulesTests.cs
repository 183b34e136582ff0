/*
 * Tests three server services on their own: the process value history tables, the language lookup,
 * and the filtering and ordering of reported issues.
 */
using Calsavex.Shared.Types.IssueHandling;
using GarreZa.Hmi.Server.Db.Context;
using GarreZa.Hmi.Server.Languages.Models;
using GarreZa.Hmi.Server.Service;
using GarreZa.Hmi.Server.VelreNia.Shared.Service;

namespace GarreZa.Hmi.Server.Tests;

public class RulesTests
{
    [Fact]
    public void HistoryTablesGrowByNewValuesAndReadNewestFirst()
    {
        var db = new ProcessValueDbContext(Path.Combine(Directory.CreateTempSubdirectory("hmi-history").FullName, "history.db"));
        Guid a = Guid.NewGuid(), b = Guid.NewGuid();

        // The second create call for id 7 is expected to add column b to the existing table rather
        // than start over.
        db.ExecuteCreateHistoryTable(7, [a]);
        db.ExecuteInsertData(7, [a], "1.5");
        // Keeps the two rows' timestamps apart.
        Thread.Sleep(5);
        db.ExecuteCreateHistoryTable(7, [a, b]);
        // Values are semicolon-separated in the order of the given ids: a = 2, b = -3.25.
        db.ExecuteInsertData(7, [a, b], "2;-3.25");

        var rows = db.GetProcessValues(7, [b, a]);
        // Read in the order b, a: the newest row gives [-3.25, 2], the older one NaN for b, which
        // did not exist yet, and 1.5.
        Assert.Equal([[-3.25f, 2f], [float.NaN, 1.5f]], rows.Select(r => r.Values));
        Assert.True(rows[0].DateTimeOffset >= rows[1].DateTimeOffset);
        Assert.Throws<FormatException>(() => db.ExecuteInsertData(7, [a], "1); DROP TABLE History_7; --"));
    }

    [Fact]
    public void LanguagesAreFoundByLcidOrCultureName()
    {
        var service = new HmiLanguageService();
        service.Init([HmiLanguage.FromCode("1033"), HmiLanguage.FromCode("de-DE")], HmiLanguage.FromCode("1033"));

        Assert.Equal("en-US", service.Get("1033")!.Culture.Name);
        // Lookup by culture name ignores case: DE-de finds de-DE.
        Assert.Equal("de-DE", service.Get("DE-de")!.LcidCode);
        Assert.Null(service.Get("1036"));
    }

    [Fact]
    public async Task IssuesOfHandledSeveritiesAreReportedMostSevereFirst()
    {
        var service = new OperationResultIssuesService();
        service.Init([Severity.Warning, Severity.Fatal]);
        ProcessedIssuesArgs? reported = null;
        service.OnIssuesProcessed += (_, args) => reported = args;
        var id = new IssueId(Guid.NewGuid());

        // Warning and Fatal are handled; Info is dropped and Fatal reported before Warning.
        await service.ProcessIssuesAsync([Issue.Warning(id, "w"), Issue.Info(id, "i"), Issue.Fatal(id, "f")]);

        Assert.Equal(["f", "w"], reported!.Issues.Select(i => i.Message));
        Assert.True(reported.UnknownIssueOccured);
    }
}
