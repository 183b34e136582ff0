using System.Reflection;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using GarreZa.ApplicationData;
using GarreZa.Controls.ErrorList.Model;
using GarreZa.Controls.ErrorList.View;
using GarreZa.Features.ApplicationSettings.Model;
using GarreZa.Features.ErrorHandling;
using GarreZa.Project.Service;
using GarreZa.Shell.View;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// Generate PLC Code on a new solution, whose target is "Empty", through the studio's registered
/// services: the task's CreateCode, which runs once its WPF dialog is confirmed.
/// </summary>
public class GeneratePlcCodeTests
{
    /// <summary>
    /// The error list as the task fills it; the studio's controller hands on to a WPF view.
    /// </summary>
    private class ErrorList : IErrorListController
    {
        /// <summary>
        /// Holds the latest list passed to the untyped Replace; Clear empties it.
        /// </summary>
        internal List<ErrorListEntry> Entries = [];
        public void RegisterErrorView(ErrorListView errorListView) { }
        /// <summary>
        /// Entries replaced per project item type are ignored; only the full-list Replace is
        /// recorded.
        /// </summary>
        void IErrorListController.Replace(ProjectItemTypeId type, List<ErrorListEntry> entries) { }
        void IErrorListController.Replace(List<ErrorListEntry> entries) => Entries = entries;
        void IErrorListController.Clear() => Entries = [];
    }

    private static async Task<(string Output, List<ErrorListEntry> Errors)> GeneratePlcCode(string historyFolder = "")
    {
        var (services, solutions) = await StartTests.NewSolution();
        var targets = services.GetRequiredService<ITargetSystemInfoService>();
        // The solution has exactly one target, or Single throws; its history folder is set before
        // generating.
        await targets.Update((await targets.GetAll()).Single() with { HistoryDataFileFolder = historyFolder });
        var errorList = new ErrorList();
        var dataProvider = services.GetRequiredService<IProjectDataProvider>();
        var applicationService = services.GetRequiredService<IApplicationService>();
        // Only the solution, data provider, application service and error list are given;
        // CreateCode is expected to need no more.
        var taskHandler = new TaskHandler(solutions, dataProvider, applicationService, null!, null!, null!, null!, errorList, null!, null!, null!, null!, null!, null!);
        var output = Directory.CreateTempSubdirectory("garreza-plc").FullName;

        // The returned Task<bool> is awaited and its result ignored; the outcome is judged by the
        // files and errors.
        await (Task<bool>)typeof(TaskHandler).GetMethod("CreateCode", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(taskHandler,
            [solutions.LoadedProjects.Values.Single(), new ApplicationSettingsDto { GenerationPathCodeGeneration = output }, solutions, dataProvider, applicationService])!;

        return (output, errorList.Entries);
    }

    [Fact]
    public async Task EmptyTarget_TheGeneratorsErrorsStayInTheListAfterTheRecorder()
    {
        var (output, errors) = await GeneratePlcCode();

        Assert.True(File.Exists(Path.Combine(output, "BridelorStandardProject_Recorder.xml")));
        Assert.False(File.Exists(Path.Combine(output, "BridelorStandardProject.xml")));
        Assert.Contains(errors, error => error.Severity == ErrorListSeverity.Error);
    }

    [Fact]
    public async Task Recorder_StoresToTheTargetsHistoryFolder_WithTheHmiArrayOfItsSequence()
    {
        var (output, _) = await GeneratePlcCode(@"D:\Records\");

        var recorder = File.ReadAllText(Path.Combine(output, "BridelorStandardProject_Recorder.xml"));
        // The folder must appear at the start of a single-quoted string in the recorder.
        Assert.Contains(@"'D:\Records\", recorder);
        // aTempHmi must be declared as an array whose first dimension runs from 0 to 10.
        Assert.Matches("aTempHmi[^>]*>\\s*<type>\\s*<array>\\s*<dimension lower=\"0\" upper=\"10\"", recorder);
    }
}
