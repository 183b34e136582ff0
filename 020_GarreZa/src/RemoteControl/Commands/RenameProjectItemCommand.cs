/*
 * Renames one project item, chosen by instance id, in the first loaded standard project and moves
 * the matching file or folder on disk. Execute parses the id and the new name, finds the node and
 * records its full path, then renames it through the solution service. It then looks the node up
 * again to get the new path, and moves the file or directory if the path changed. The solution
 * explorer view is updated last, after the disk and the project agree.
 */
using System.Text;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Calsavex.Remote;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using GarreZa.Shell.View.Service;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Model.Types;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Project.Model.Converter;

namespace GarreZa.RemoteControl.Commands;

internal class RenameProjectItemCommand : IRemoteControlCommand
{
    private readonly ISolutionService _solutionService;
    private readonly IShellUiService _shellUiService;

    public RenameProjectItemCommand(ISolutionService solutionService, IShellUiService shellUiService)
    {
        _solutionService = solutionService;
        _shellUiService = shellUiService;
    }

    public string CommandString { get => "renameprojectitem"; }

    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} {"ProjectItemId"} 'newname' {"renames an item in an opened project in the solution explorer"}");
        sb.AppendLine("*****arguments*******:");
        sb.AppendLine("ProjectItemId as Guid");
        sb.AppendLine("string new name ");
        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} \"8189b7ca-f422-4975-9b05-6c8c79f0de7d\" renamedText");

        return sb.ToString();
    }
    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            var projectInfo = _solutionService.GetFirstProject(ProjectType.BridelorStandard);
            // Parsing runs before the project check, so a missing or malformed id throws and
            // returns code 130 even when no project is loaded.
            var itemArguments = ParseArguments(args);

            if (projectInfo.HasNoValue)
                return RemoteControlExecutionResult.Error("Error. No Project loaded", 110);

            var nodeResult = ProjectItemNodeHelper.FindNode(projectInfo.Value.ProjectConfiguration, itemArguments.ProjectItemInstanceId);

            // If no node has this id, control falls out of the try block to the 666 error at the
            // end.
            if (nodeResult.HasValue)
            {
                var node = nodeResult.Value;
                // This copy is built from the node found before the rename, with only Name
                // replaced, and it is what the explorer view receives.
                var itemInfo = node.ItemInfo with { Name = itemArguments.newName };
                var projectId = projectInfo.Value.ProjectConfiguration.Id;
                // The old path is taken before the rename, because a path looked up afterwards
                // reflects the new name.
                var oldPath = _solutionService.GetFullPath(projectId, node);
                // Renamed in the project as the solution explorer's own rename does, then shown.
                await _solutionService.RenameItem(ContextMenuInfo.Create(WellKnownContextMenuTypes.Rename,
                    ProjectItemConverter.Convert(projectId, node)), itemArguments.newName);
                // Like the solution explorer, a renamed file or folder is moved on disk to its new path.
                var renamedNode = ProjectItemNodeHelper.FindNode(_solutionService.GetProject(projectId).ProjectConfiguration, itemArguments.ProjectItemInstanceId).Value;
                var newPath = _solutionService.GetFullPath(projectId, renamedNode);
                // A file is checked first, then a directory; if neither exists at the old path,
                // nothing is moved but the command still reports success.
                if (!oldPath.Equals(newPath))
                {
                    if (File.Exists(oldPath))
                    {
                        File.Move(oldPath, newPath);
                    }
                    else if (Directory.Exists(oldPath))
                    {
                        Directory.Move(oldPath, newPath);
                    }
                }

                await ShowInSolutionExplorer(itemInfo);

                return RemoteControlExecutionResult.Success($"Renamed Item id={itemArguments.ProjectItemInstanceId} with new name {itemArguments.newName}.");
            }
        }
        catch (Exception ex)
        {
            return RemoteControlExecutionResult.Error("Exception = " + ex.StackTrace.ToString() + "", 130);
        }

        return RemoteControlExecutionResult.Error("Unknown error", 666);
    }

    /// <summary>
    /// Only this method touches the shell's (WPF) view, so the rename itself runs without it.
    /// </summary>
    private Task ShowInSolutionExplorer(ProjectItemInfoDto itemInfo) => _shellUiService.GetShellView().UpdateInSolutionExplorer(itemInfo);

    /// <summary>
    /// The first argument is trimmed and parsed as a Guid, and the second is used untrimmed as the
    /// new name; any further arguments are ignored, so an id followed by renamedText gives that id
    /// and the name renamedText.
    /// </summary>
    private (ProjectItemInstanceId ProjectItemInstanceId, string newName) ParseArguments(string[] args)
    {
        var id = new ProjectItemInstanceId(Guid.Parse(args[0].Trim()));
        string newName = args[1];

        return (id, newName);
    }
}
