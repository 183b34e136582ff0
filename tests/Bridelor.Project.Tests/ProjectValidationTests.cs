/*
 * Checks validation at three levels: a whole project, a single CMZ and a single value. The project
 * test first shows that the default project, with its target set to Simulated, has no issues.
 * After that the only change is one extra step that nothing links to, so any new error comes from
 * that step. The CMZ test calls the validator once with an empty scope and once with no scope.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Validation;
using Calsavex.PlcOpen.Types;

namespace Bridelor.Project.Tests;

/// <summary>
/// The code generation validates the project before it builds it; a fault in a sequence comes back
/// as an issue naming the rule.
/// </summary>
public class ProjectValidationTests
{
    [Fact]
    public void Project_WithAnUnconnectedStep_ReportsASecondStartStep()
    {
        var project = ProjectItemFactory.CreateDefaultProject("Demo", []);
        // The baseline check runs with the target model set to Simulated.
        project.TargetSystemInfo = project.TargetSystemInfo with { TargetSystemModel = TargetSystemModel.Simulated };
        Assert.Empty(ProjectValidator.Validate(project).ValidationIssues);

        var sequence = project.Plants[0].HardwareZones[0].Sequences[0];
        // A new id keeps the added step apart from the existing ones, and no connection refers to
        // it.
        var loose = new LogicDiagramStepDto("Loose") { StepId = new StepId(Guid.NewGuid()), StepType = StepType.Step };
        // The diagram is a record, so it is replaced by a copy whose step list is the old steps
        // followed by the new one.
        sequence.LogicDiagram = sequence.LogicDiagram! with { Steps = [.. sequence.LogicDiagram.Steps, loose] };

        var result = ProjectValidator.Validate(project);

        Assert.True(result.HasErrors);
        // The issue is searched for by id among all reported issues, so other issues may be
        // present as well.
        Assert.Contains(result.ValidationIssues, issue => issue.Issue.Id.Equals(WellKnownProjectIssueIds.IssueLogicDiagramOnlyOneStartStepIsAllowed));
    }

    [Fact]
    public void Cmz_ComparedWithAParameterOutsideItsScope_IsReported()
    {
        // Every init property is set; ConnectedParameter gets a new id that no scope contains.
        var cmz = new CmzDto("Pressure")
        {
            Id = new CmzId(Guid.NewGuid()), Name = "Pressure", Description = "", CmzType = CmzType.Standard, SpecialCmzType = default,
            VariableName = "", PlcOpenType = PlcOpenSimpleDataTypes.INT, Title = "", DisplayText = "", Inverted = false, DeclareAsInput = false,
            AutoReset = false, ErrorDelay = 0, ParameterMode = ParameterMode.GreaterThan, ConnectedParameter = new ParameterId(Guid.NewGuid()),
            ParameterWindowLower = default, ParameterWindowUpper = default, Group = default
        };

        // An empty scope is passed, so the connected parameter cannot be found in it.
        var issue = CmzValidator.Validate(cmz, []);

        Assert.True(issue.HasValue);
        Assert.Equal(WellKnownProjectIssueIds.IssueParameterNotExist, issue.Value.Id);
        // Without a scope no parameter is looked up, in Window mode as in the compare modes.
        var window = cmz with { ParameterMode = ParameterMode.Window, ParameterWindowLower = new ParameterId(Guid.NewGuid()), ParameterWindowUpper = new ParameterId(Guid.NewGuid()) };
        // This call passes no scope argument at all.
        Assert.False(CmzValidator.Validate(window).HasValue);
    }

    [Fact]
    public void Value_ThatIsNoNumber_IsNotInRange()
    {
        // The bounds are numbers but the value is not, and the expected result is false rather
        // than an exception.
        Assert.False(ValueValidator.IsInRange("abc", "-1", "1"));
    }
}
