using System.Text;
using Bridelor.DataRecord.Data.BridelorData;
using Calsavex.Remote;
using GarreZa.Features.ApplicationSettings.Model;

namespace GarreZa.RemoteControl.Commands;

/// <summary>
/// Writes a CSV file of generated recorder events (the test data of the data recorder) into the
/// given folder, or into the code generation folder of the studio's settings.
/// </summary>
internal class GenerateTestCsvRecordsCommand : IRemoteControlCommand
{
    private readonly IApplicationSettingsService _settingsService;

    public GenerateTestCsvRecordsCommand(IApplicationSettingsService settingsService)
    {
        _settingsService = settingsService;
    }

    public string CommandString { get => "generatetestcsvrecords"; }

    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} [folder]\" -> {"writes test records of the data recorder as CSV"}");
        sb.AppendLine("*****arguments*******:");
        sb.AppendLine("folder (optional, default the code generation folder of the settings)");
        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} C:\\Records\"");

        return sb.ToString();
    }

    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            // All arguments are joined with spaces, so an unquoted path split by the parser is
            // rebuilt: "C:\My" and "Records" become "C:\My Records". The settings are read only
            // when no argument is given.
            var folder = args.Length > 0
                ? string.Join(" ", args)
                : (await _settingsService.Get(ApplicationSettingsDefaults.DefaultApplicationSettings)).GenerationPathCodeGeneration;
            // A null, empty or whitespace-only folder fails before anything is written.
            if (string.IsNullOrWhiteSpace(folder))
                return RemoteControlExecutionResult.Error("Error. No folder given or set", 120);

            // Missing parent folders are created too; an existing folder is left as it is.
            Directory.CreateDirectory(folder);
            TestDataGenerator.CreateTestDataCsv(folder);
            return RemoteControlExecutionResult.Success($"Test records written to {folder}.");
        }
        catch (Exception ex)
        {
            return RemoteControlExecutionResult.Error("Exception = " + ex.StackTrace + "", 130);
        }
    }
}
