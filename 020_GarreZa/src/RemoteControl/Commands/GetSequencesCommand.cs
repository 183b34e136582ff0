/*
 * Returns, as plain text, the sequence items found in the first loaded standard project. Execute
 * gets the project from the solution service, collects nodes of the sequence item type from its
 * configuration and prints each one's instance id and name on its own line. It uses the same error
 * codes as the hardware zone listing: 110 when no project is loaded, and 130 with a stack trace on
 * an exception.
 */
using System.Text;
using Calsavex.Remote;
using Bridelor.Project.Model.WellKnownIds;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;
using Bridelor.Project.Model.Types;

namespace GarreZa.RemoteControl.Commands;

internal class GetSequencesCommand : IRemoteControlCommand
{
    ISolutionService _solutionService;

    public GetSequencesCommand(ISolutionService solutionService)
    {
        _solutionService = solutionService;
    }

    public string CommandString { get => "getprojectsequences"; }

    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} {"returns a list of project sequences"}");
        sb.AppendLine("*****arguments*******:");

        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} ");

        return sb.ToString();
    }

    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            var projectInfo = _solutionService.GetFirstProject(ProjectType.BridelorStandard);
            if (projectInfo.HasNoValue)
                return RemoteControlExecutionResult.Error("Error. No Project loaded", 110);

            // Only the item type passed here differs from the hardware zone command; the rest of
            // the flow is the same.
            var nodes = ProjectItemNodeHelper.FindNodes(projectInfo.Value.ProjectConfiguration, WellKnownProjectItemTypes.SequenceInfo);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("List of found Sequences");
            sb.AppendLine();
            foreach (var node in nodes)
            {
                sb.AppendLine($"Seq ID = {node.ItemInfo.InstanceId}, Name= {node.ItemInfo.Name}");
            }

            // A project with no sequences still yields Success, with just the heading and a blank
            // line.
            return RemoteControlExecutionResult.Success(sb.ToString());
        }
        catch (Exception ex)
        {
            return RemoteControlExecutionResult.Error("Exception = " + ex.StackTrace.ToString() + "", 130);
        }
    }
}
