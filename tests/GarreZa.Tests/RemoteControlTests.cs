using System.Net;
using System.Text;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Storage;
using Calsavex.Remote;
using GarreZa.Driver.Services;
using GarreZa.FileHandle;
using GarreZa.Features.RecentProjectItems.Model;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using GarreZa.Project.Storage.Repository.FileRepositories;
using GarreZa.RemoteControl;
using GarreZa.RemoteControl.Commands;

namespace GarreZa.Tests;

/// <summary>
/// A remote command of the studio, registered through its remote service with the remote control
/// server, answers a client on this machine. The server listens on 014's fixed port, which the
/// Foundation tests' server may hold for a moment in another test process: an answer that this
/// command is not registered came from that server, and the command is sent again.
/// </summary>
[Collection("RemoteControlServer")]
public class RemoteControlTests
{
    [Fact]
    public async Task GetProjectSequences_ListsTheSequencesOfTheLoadedProject()
    {
        var repositories = (IProjectRepositoryService)SolutionTests.CreateInternal("Bridelor.Project.Storage.Repository.ProjectRepositoryService");
        var handler = SolutionTests.FileStorageHandler();
        var projectConfigurations = new ProjectConfigurationService();
        var solutions = (SolutionService)Activator.CreateInstance(typeof(SolutionService), handler, new FunctionLibraryTemplateService(),
            new ProjectFileWatcher(new ProjectRepositoryAdapter(repositories)), new FileService(), projectConfigurations,
            new PlantInfoService(repositories), new HardwareZoneInfoService(repositories), new ProjectItemAddHelperService(repositories), null,
            new SequenceInfoService(repositories), Activator.CreateInstance(typeof(SolutionConfigurationService), handler, projectConfigurations),
            Activator.CreateInstance(typeof(PlantInfoService).Assembly.GetType("Bridelor.Project.Model.Service.FunctionLibraryInfoService", true)!, repositories),
            new HmiInfoService(repositories), new RecentSolutionItemService())!;
        await solutions.CreateNewSolution(Path.Combine(Directory.CreateTempSubdirectory("garreza").FullName, "Line1"));
        var remoteService = new RemoteService(new RemoteControlServer());
        await remoteService.Initialize();
        remoteService.Register(new GetSequencesCommand(solutions));

        var result = await ExecuteCommand("getprojectsequences");

        Assert.Equal(RemoteControlExecutionStatus.Success, result.Status);
        Assert.Matches("Seq ID = .*, Name= ", Encoding.ASCII.GetString(result.ReturnValue));
        solutions.UnregisterSolution();
    }

    private static async Task<RemoteControlExecutionResult> ExecuteCommand(string command)
    {
        var client = new RemoteControlClient();
        for (var attempt = 0; ; attempt++)
        {
            var result = await client.ExecuteCommand(IPAddress.Loopback, command);
            if (result.ExitCode != RemoteControlExitCodes.CommandNotRegistered || attempt == 50)
            {
                return result;
            }

            await Task.Delay(100);
        }
    }
}
