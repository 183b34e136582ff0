using System.Net;
using System.Text;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.WellKnownIds;
using Calsavex.Remote;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Project.Model.Converter;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using GarreZa.RemoteControl;
using GarreZa.RemoteControl.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// A remote command of the studio, registered through its remote service with the remote control
/// server, answers a client on this machine. The server listens on 014's fixed port, which the
/// Foundation tests' server may hold for a moment in another test process: an answer that this
/// command is not registered came from that server, and the command is sent again. The tests share
/// one server, as the studio has one.
/// </summary>
[Collection("RemoteControlServer")]
public class RemoteControlTests
{
    private static readonly RemoteService RemoteService = new(new RemoteControlServer());

    [Fact]
    public async Task GetProjectSequences_ListsTheSequencesOfTheLoadedProject()
    {
        var (_, solutions) = await StartTests.NewSolution();
        RemoteService.Register(new GetSequencesCommand(solutions));

        var result = await ExecuteCommand("getprojectsequences");

        Assert.Equal(RemoteControlExecutionStatus.Success, result.Status);
        Assert.Matches("List of found Sequences\\s+Seq ID = .*, Name= ", Encoding.ASCII.GetString(result.ReturnValue));
        solutions.UnregisterSolution();
    }

    [Fact]
    public async Task GetProjectSequences_WithoutSolution_AnswersNoProjectLoaded()
    {
        RemoteService.Register(new GetSequencesCommand(StartTests.Services().GetRequiredService<ISolutionService>()));

        var result = await ExecuteCommand("getprojectsequences");

        Assert.Equal(110, result.ExitCode);
        Assert.Equal("Error. No Project loaded", Encoding.ASCII.GetString(result.ReturnValue));
    }

    /// <summary>
    /// The command then shows the new name in the solution explorer of the shell, whose WPF view is
    /// not built here.
    /// </summary>
    [Fact]
    public async Task RenameProjectItem_RenamesTheSequenceInTheProject()
    {
        var (services, solutions) = await StartTests.NewSolution();
        RemoteService.Register(new RenameProjectItemCommand(solutions, null!));
        var project = solutions.LoadedProjects.Values.Single();
        var sequenceId = ProjectItemNodeHelper.FindNodes(project.ProjectConfiguration, WellKnownProjectItemTypes.SequenceInfo).Single().ItemInfo.InstanceId.Guid;

        await ExecuteCommand($"renameprojectitem {sequenceId} Filling");

        Assert.Equal("Filling", (await services.GetRequiredService<ISequenceInfoService>().Get(new SequenceId(sequenceId))).Name);
        Assert.Equal("Filling", ProjectItemNodeHelper.FindNodes(solutions.LoadedProjects.Values.Single().ProjectConfiguration,
            WellKnownProjectItemTypes.SequenceInfo).Single().ItemInfo.Name);
        solutions.UnregisterSolution();
    }

    [Fact]
    public async Task RenameProjectItem_MovesARenamedFolderOnDisk()
    {
        var (_, solutions) = await StartTests.NewSolution();
        RemoteService.Register(new RenameProjectItemCommand(solutions, null!));
        var project = solutions.LoadedProjects.Values.Single();
        await solutions.AddItem(ContextMenuInfo.Create(WellKnownContextMenuTypes.AddFolder, ProjectItemConverter.Convert(project.ProjectConfiguration.Id,
            new ProjectItemInfoDto(project.ProjectConfiguration.Name) { TypeId = WellKnownProjectItemTypes.ProjectConfiguration })), WellKnownProjectItemTypes.Folder);
        var folder = ProjectItemNodeHelper.FindNodes(solutions.LoadedProjects.Values.Single().ProjectConfiguration, WellKnownProjectItemTypes.Folder).Single();

        await ExecuteCommand($"renameprojectitem {folder.ItemInfo.InstanceId.Guid} Manuals");

        Assert.True(Directory.Exists(Path.Combine(project.TargetInfo.RootFolder, "Manuals")));
        Assert.False(Directory.Exists(Path.Combine(project.TargetInfo.RootFolder, folder.DestinationPath)));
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
