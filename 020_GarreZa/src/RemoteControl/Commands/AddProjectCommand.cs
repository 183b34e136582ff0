/*
 * Takes a required name argument and checks that a solution is loaded. On the window's dispatcher
 * it then adds a standard project and reopens the solution file. Failures come back as error
 * results with codes: -100 for bad arguments, 110 when no solution is loaded, and 130 for any
 * exception.
 */
using System.Text;
using System.Windows;
using Bridelor.Project.Model.Types;
using Calsavex.Remote;
using Calsavex.Remote.Parser;
using GarreZa.Project.Service;
using GarreZa.Shell.View.Service;

namespace GarreZa.RemoteControl.Commands;

/// <summary>
/// Adds a new PLC project to the loaded solution and opens the solution again, so the solution
/// explorer shows it. Runs on the window's thread, as the explorer does.
/// </summary>
internal class AddProjectCommand : IRemoteControlCommand
{
    private readonly Window _owner;
    private readonly ISolutionService _solutionService;
    private readonly IShellUiService _shellUiService;

    public AddProjectCommand(Window owner, ISolutionService solutionService, IShellUiService shellUiService)
    {
        _owner = owner;
        _solutionService = solutionService;
        _shellUiService = shellUiService;
    }

    public string CommandString { get => "addproject"; }

    /// <summary>
    /// A new empty list is made on each read; the command has no aliases.
    /// </summary>
    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} {Arguments.Name} name\" -> {"adds a new project to the loaded solution"}");
        sb.AppendLine("*****arguments*******:");
        sb.AppendLine($"{Arguments.Name} name of the new project");
        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} {Arguments.Name} Station_2\"");

        return sb.ToString();
    }

    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            var parsed = ArgumentParser.New().Expect(Arguments.Name, true).Parse(args);
            var name = parsed.FindArgument(Arguments.Name);
            // Parser issues or a missing name end the command before the solution is touched.
            if (parsed.Issues.Count > 0 || name.HasNoValue)
                return RemoteControlExecutionResult.Error($"wrong arguments for command. Command call example \"{CommandString} {Arguments.Name} Station_2\"", -100);

            if (_solutionService.LoadedSolutionInfo.HasNoValue)
                return RemoteControlExecutionResult.Error("Error. No Solution loaded", 110);

            // The path is read before dispatching, so the reopen uses the solution that was loaded
            // when the command started.
            var solutionFile = _solutionService.LoadedSolutionInfo.Value.FullFilePath;
            // InvokeAsync with an async lambda gives a task of a task. Unwrap makes this await
            // last until both the add and the reopen have finished, and lets their exceptions
            // reach the catch below.
            await _owner.Dispatcher.InvokeAsync(async () =>
            {
                await _solutionService.AddNewProject(name.Value.Value, ProjectType.BridelorStandard);
                await _shellUiService.OpenSolution(solutionFile);
            }).Task.Unwrap();

            return RemoteControlExecutionResult.Success($"Added project {name.Value.Value}.");
        }
        catch (Exception ex)
        {
            // The result carries only the stack trace of the exception, not its message.
            return RemoteControlExecutionResult.Error("Exception = " + ex.StackTrace + "", 130);
        }
    }
}
