/*
 * Shared remote-control flow for adding project items. It parses the optional parent name and
 * count, takes the first standard project and picks the parent node. It then calls AddItem once
 * per count against a context-menu target built from that parent. Subclasses choose only the
 * parent and item types, the menu type, the count option name and the command text. Errors return
 * -100 for bad arguments, 110 when no project is loaded, 120 when no parent matches, and 130 for
 * exceptions.
 */
using System.Text;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Calsavex.Remote;
using Calsavex.Remote.Parser;
using GarreZa.Pages.SolutionExplorer.Model;
using GarreZa.Pages.SolutionExplorer.Service;
using GarreZa.Pages.SolutionExplorer.View;
using GarreZa.Project.Model.Converter;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Service;

namespace GarreZa.RemoteControl.Commands;

/// <summary>
/// Adds new items below a parent item of the first PLC project, as the solution explorer's "add"
/// menu does: the parent is found by its name (the first parent of its type when no name is given),
/// the count option says how many items are added, and the explorer is refreshed afterwards.
/// </summary>
internal abstract class AddProjectItemCommandBase : IRemoteControlCommand
{
    private readonly ISolutionService _solutionService;
    private readonly ISolutionExplorerController _solutionExplorerController;
    private readonly ProjectItemTypeId _parentType;
    private readonly ProjectItemTypeId _itemType;
    private readonly ContextMenuTypeId _menuType;
    private readonly string _countArgument;

    protected AddProjectItemCommandBase(ISolutionService solutionService, ISolutionExplorerController solutionExplorerController,
        ProjectItemTypeId parentType, ProjectItemTypeId itemType, ContextMenuTypeId menuType, string countArgument)
    {
        _solutionService = solutionService;
        _solutionExplorerController = solutionExplorerController;
        _parentType = parentType;
        _itemType = itemType;
        _menuType = menuType;
        _countArgument = countArgument;
    }

    public abstract string CommandString { get; }

    /// <summary>
    /// A new empty list is made on each read; these commands have no aliases.
    /// </summary>
    public IReadOnlyList<string> CommandStringAliases => new List<string>();

    public string GetHelp()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine($"Type \"{CommandString} {Arguments.NameParentToAdd} parentName {_countArgument} count\" -> adds items below the named parent");
        sb.AppendLine("*****arguments*******:");
        sb.AppendLine($"{Arguments.NameParentToAdd} name of the parent (optional, default the first one)");
        sb.AppendLine($"{_countArgument} number of items to add (optional, default 1)");
        sb.AppendLine("");
        sb.AppendLine($"Usage = \"{CommandString} {Arguments.NameParentToAdd} Plant {_countArgument} 2\"");

        return sb.ToString();
    }

    public async Task<RemoteControlExecutionResult> Execute(string[] args, CancellationToken cancellationToken, IProgress<string> progress)
    {
        try
        {
            var parsed = ArgumentParser.New().Expect(Arguments.NameParentToAdd, true).Expect(_countArgument, true).Parse(args);
            // Count stays 1 unless the option is given.
            var count = 1;
            var countArgument = parsed.FindArgument(_countArgument);
            // A count that is not an integer fails the command. A count of 0 or less passes this
            // check, adds nothing in the loop, and the success message reports that count.
            if (parsed.Issues.Count > 0 || (countArgument.HasValue && !int.TryParse(countArgument.Value.Value, out count)))
                return RemoteControlExecutionResult.Error("wrong arguments for command. " + parsed.Issues.FirstOrDefault()?.Message, -100);

            var projectInfo = _solutionService.GetFirstProject(ProjectType.BridelorStandard);
            if (projectInfo.HasNoValue)
                return RemoteControlExecutionResult.Error("Error. No Project loaded", 110);

            var parentName = parsed.FindArgument(Arguments.NameParentToAdd);
            var project = projectInfo.Value;
            // Without a name, the first node of the parent type is taken. With a name, the first
            // node whose name matches exactly is taken; string == is ordinal and case-sensitive,
            // so "plant" does not match "Plant".
            var parent = ProjectItemNodeHelper.FindNodes(project.ProjectConfiguration, _parentType)
                .FirstOrDefault(node => parentName.HasNoValue || node.ItemInfo.Name == parentName.Value.Value);
            if (parent == null)
                return RemoteControlExecutionResult.Error("Error. Parent not found", 120);

            // The target pairs the menu type with the parent converted to an explorer item of this
            // project's configuration id.
            var target = ContextMenuInfo.Create(_menuType, ProjectItemConverter.Convert(project.ProjectConfiguration.Id, parent));
            // Items are added one at a time and each add is awaited, so a count of 3 makes three
            // sequential AddItem calls. An exception in one of them skips the remaining calls and
            // ends in the catch.
            for (var i = 0; i < count; i++)
            {
                await _solutionService.AddItem(target, _itemType);
            }

            // The null-conditional lets the command run without an explorer controller; the
            // refresh happens once, after all additions.
            _solutionExplorerController?.Refresh();
            return RemoteControlExecutionResult.Success($"Added {count} item(s) below {parent.ItemInfo.Name}.");
        }
        catch (Exception ex)
        {
            // Any exception, including one from AddItem, becomes error code 130 with the stack
            // trace as its text.
            return RemoteControlExecutionResult.Error("Exception = " + ex.StackTrace + "", 130);
        }
    }
}
