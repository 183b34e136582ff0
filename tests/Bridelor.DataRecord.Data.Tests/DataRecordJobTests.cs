/*
 * Tests the data recording path end to end. DataRecordCodeGenerator turns a sequence overview into
 * a PLCopen project, which the generation tests serialize with XmlSerializer and query as XML. The
 * import tests write generated CSV data, let DataFileWorker move it into a SQLite handler from
 * CreateSqLiteHandler, read it back, and let ReportHandler write a JSON report. Each test instance
 * works in its own temporary folder, which Dispose deletes together with its contents.
 */
using System.Xml.Linq;
using System.Xml.Serialization;
using Bridelor.DataRecord.Data.BridelorData;
using Bridelor.DataRecord.Data.BridelorData.Processing;
using Bridelor.DataRecord.Data.BridelorData.Storage;
using Bridelor.DataRecord.Data.Common;
using Bridelor.DataRecord.Data.Plc;
using Bridelor.Project.Model.Types;
using Calsavex.DataStorage.Model.Common;
using Calsavex.PlcOpen.Definition;

namespace Bridelor.DataRecord.Data.Tests;

/// <summary>
/// The studio's recorder build, and the recorder service's run: PLC CSV files into SQLite, then a report.
/// </summary>
public sealed class DataRecordJobTests : IDisposable
{
    /// <summary>
    /// The PLCopen TC6 namespace that every element lookup below needs; a name without it matches
    /// nothing.
    /// </summary>
    private static readonly XNamespace Tc6 = "http://www.plcopen.org/xml/tc6_0201";
    /// <summary>
    /// xUnit makes one instance per test, so each test gets a fresh folder.
    /// </summary>
    private readonly string _folder = Directory.CreateTempSubdirectory("datarecord").FullName;

    public void Dispose() => Directory.Delete(_folder, true);

    internal static async Task<IDataHandler<SequenceEventEntity>> CreateSqLiteHandler(string folder)
    {
        // Creates monthly SQLite stores with a ring buffer size of 12, kept in the given folder;
        // the store is initialised before the handler is returned.
        var handler = DataHandlerFactory.Create<SequenceEventEntity>(DataStoringInfoBuilder<SequenceEventEntity>.New()
            .SetStorageType(StorageType.SqLite)
            .SetStorageInterval(StorageInterval.Month)
            .SetRingPufferSize(12)
            .SetStorageFolderPath(folder)
            .Build());
        await handler.InitializeStoreAsync();
        return handler;
    }

    [Fact]
    public void Generate_GivesTheRecorderProjectForEverySequence()
    {
        // The version reappears as the file header's productVersion, and the export folder
        // reappears as sTargetFolderPath with a trailing backslash added.
        var overview = new ProjectSequenceOverview { ExportFolderPath = @"D:\Records", Version = new Version(1, 2, 3) };
        overview.SequenceInfos.Add(new SequenceInfo { Id = Guid.NewGuid(), PlcName = "Filling", SizeAHmiArray = 13 });
        overview.SequenceInfos.Add(new SequenceInfo { Id = Guid.NewGuid(), PlcName = "Capping", SizeAHmiArray = 15 });
        overview.CountSequences = overview.SequenceInfos.Count;

        var result = DataRecordCodeGenerator.Generate(new PlcSettings { SequenceData = overview, TargetSystemModel = TargetSystemModel.BeckhoffTwinCAT3 });

        Assert.False(result.HasErrors);
        var xml = new StringWriter();
        new XmlSerializer(typeof(project)).Serialize(xml, result.Result);
        var document = XDocument.Parse(xml.ToString());
        Assert.Equal("1.2.3", (string?)document.Descendants(Tc6 + "fileHeader").Single().Attribute("productVersion"));
        // Assert.Equal compares the sequences in order, so the order of the POUs and of the data
        // types is fixed as well.
        Assert.Equal(new[] { "DataRecordSequences", "GuidToString", "TimeStampMsToString", "ToCsvFileName", "FB_SequenceCsvWriter", "FB_SequenceEventRecorder" },
            document.Descendants(Tc6 + "pou").Select(pou => (string?)pou.Attribute("name")));
        Assert.Equal(new[] { "Buffer_RW_Info", "ST_SeqEvent", "E_LogEventType_SEQ" },
            document.Descendants(Tc6 + "dataType").Select(type => (string?)type.Attribute("name")));
        // The first POU is the program DataRecordSequences, and its body must be a single ST
        // element.
        string program = document.Descendants(Tc6 + "pou").First().Descendants(Tc6 + "ST").Single().Value;
        Assert.Contains("recorderSeq[1](TimeStamp := TimeStamp,", program);
        // Each sequence is wired to stSeqIf in GVL_ followed by its PlcName, which is Capping
        // here.
        Assert.Contains("stSeqIf := GVL_Capping.stSeqIf,", program);
        Assert.Contains(@"sTargetFolderPath := 'D:\Records\',", program);
        Assert.Contains("aTempHmiFilling", xml.ToString());
    }

    [Fact]
    public void Generate_GivesTheEventRecorderAResetThatClearsItsOverflow()
    {
        var overview = new ProjectSequenceOverview { ExportFolderPath = @"D:\Records", Version = new Version(1, 2, 3) };
        overview.SequenceInfos.Add(new SequenceInfo { Id = Guid.NewGuid(), PlcName = "Filling", SizeAHmiArray = 13 });
        overview.CountSequences = overview.SequenceInfos.Count;

        var result = DataRecordCodeGenerator.Generate(new PlcSettings { SequenceData = overview, TargetSystemModel = TargetSystemModel.BeckhoffTwinCAT3 });

        var xml = new StringWriter();
        new XmlSerializer(typeof(project)).Serialize(xml, result.Result);
        var recorder = XDocument.Parse(xml.ToString()).Descendants(Tc6 + "pou").Single(pou => (string?)pou.Attribute("name") == "FB_SequenceEventRecorder");
        // Elements are matched by local name, so the namespace the Method element carries does not
        // matter.
        var reset = recorder.Descendants().Single(method => method.Name.LocalName == "Method" && (string?)method.Attribute("name") == "M_Reset");
        Assert.Contains("xOverflow := FALSE;", reset.Value);
    }

    [Fact]
    public async Task TestCsv_IsImportedIntoSqLite_AndReported()
    {
        var csvFolder = Directory.CreateDirectory(Path.Combine(_folder, "csv")).FullName;
        TestDataGenerator.CreateTestDataCsv(csvFolder);
        using var handler = await CreateSqLiteHandler(_folder);

        // The result is the count of stored entries, which is compared below with what the store
        // returns.
        int imported = await new DataFileWorker(csvFolder).HandleCsvFileStorage(handler, writeFileNo: 2);

        // Imported CSV files are removed from the folder.
        Assert.Empty(Directory.GetFiles(csvFolder));
        var now = DateTimeOffset.Now;
        // The window from 101 hours back to one hour ahead has to cover every timestamp in the
        // test data.
        var stored = await handler.GetByCreatedAtRangeAsync(now.AddHours(-101), now.AddHours(1));
        Assert.Equal(imported, stored.Count);
        Assert.True(imported > 1000);
        // This is the sequence id the test data is written with; the report config below uses it
        // to match the sequence.
        var sequenceId = Guid.Parse("2EDA24EE37FE4212B10C5EE24F91C5A1");
        Assert.All(stored, entity => Assert.Equal(sequenceId, entity.Source));
        Assert.Contains(stored, entity => entity.Type == SequenceEventType.StepChange && entity.Info1 == 1 && entity.Info2 == 2);

        var config = new HistoryConfigPlant();
        config.ReportSettings.ReportFolderPath = Path.Combine(_folder, "reports");
        config.HardwareZones.Add(new HistoryConfigHardwareZone
        {
            Id = Guid.NewGuid(),
            Name = "Line",
            Sequences = [new HistoryConfigSequence { Id = sequenceId, Name = "Filling", Steps = [new HistoryConfigStep { Number = 1, Name = "Fill" }] }],
        });
        // The report window is five hours long, from ten to five hours back, so the total time
        // checked below lies between 4 and 5 hours, that is 14400 to 18000 seconds.
        var from = now.AddHours(-10);
        await new ReportHandler(config).Handle(from, now.AddHours(-5), config, handler);

        var reportFile = Assert.Single(Directory.GetFiles(config.ReportSettings.ReportFolderPath));
        var report = System.Text.Json.JsonSerializer.Deserialize<BridelorStandardReport>(File.ReadAllText(reportFile))!;
        var sequenceReport = Assert.Single(report.SequenceReports);
        // There is no failed sequence report, because the configured id matches the stored
        // entries.
        Assert.Empty(report.FailedSequenceReportInfos);
        Assert.Equal("Filling", sequenceReport.SequenceInfo.SequenceName);
        Assert.Equal("Fill", sequenceReport.StepInfo.Single(step => step.StepNo == 1).StepName);
        Assert.InRange(sequenceReport.SecondsTotalTime, 4 * 3600, 5 * 3600);
    }

    [Fact]
    public async Task TestCsv_BehindOlderFilesThatAreNoClosedSequenceFiles_IsImported()
    {
        var csvFolder = Directory.CreateDirectory(Path.Combine(_folder, "csv")).FullName;
        // None of these is a closed sequence CSV for the worker, so all four must still be there
        // after the import.
        string[] others = ["notes.txt", "CMZ_A_1.csv", "SEQ_A_2.csv", "SEQ_A_1.txt"];
        foreach (var other in others)
        {
            File.WriteAllText(Path.Combine(csvFolder, other), "");
        }
        // The pause gives the test data files later times than the four files written above.
        Thread.Sleep(50);
        TestDataGenerator.CreateTestDataCsv(csvFolder);
        using var handler = await CreateSqLiteHandler(_folder);

        int imported = await new DataFileWorker(csvFolder).HandleCsvFileStorage(handler, writeFileNo: 2);

        Assert.True(imported > 1000);
        // Both lists are ordered before comparing, because GetFiles returns no fixed order.
        Assert.Equal(others.Order(), Directory.GetFiles(csvFolder).Select(Path.GetFileName).Order());
    }
}
