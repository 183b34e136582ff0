/*
 * Tests single rules of the project layer on small inputs. The default project from
 * ProjectItemFactory is changed in one place, then ProjectValidator, ParameterValidator,
 * LogicDiagramValidator or BridelorProjectCompiler runs, and its issue ids or messages are
 * checked. The repeater tests reuse the fixture of ProjectBuildTests, and the repository tests use
 * ProjectRepositoryService before InitializeRepositories. The last tests copy a sequence with
 * ItemModification.Copy and check the copy's references. Tests that could loop forever run the
 * validator on another task and fail after a timeout instead of hanging.
 */
using Bridelor.Project.Build;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Storage.Repository;
using Bridelor.Project.Validation;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Types.IssueHandling;

namespace Bridelor.Project.Tests;

/// <summary>
/// The rules that validation and build rest on: parameter values against their PLC type, the shape
/// of a logic diagram, repeaters without a cancel zone or with a misplaced loop target, and the
/// repository guard before a project is loaded.
/// </summary>
public class ProjectRuleTests
{
    /// <summary>
    /// SINT holds -128 to 127, so a LimitMin of -200 is out of range, and many is not a number. The
    /// messages come from the resources and are matched with Contains.
    /// </summary>
    [Theory]
    [InlineData(-200.0, "0", "LimitMin of a paramter must be in range of its datatype")]
    [InlineData(null, "many", "Value must be numeric")]
    public void ParameterValues_OutsideTheirPlcType_AreReportedWithTheResourceText(double? limitMin, string initialValue, string expected)
    {
        var project = ProjectItemFactory.CreateDefaultProject("Demo", []);
        project.TargetSystemInfo = project.TargetSystemInfo with { TargetSystemModel = TargetSystemModel.Simulated };
        var sequence = project.Plants[0].HardwareZones[0].Sequences[0];
        var parameter = new ParameterDto("Speed") { PlcOpenType = PlcOpenSimpleDataTypes.SINT, LimitMin = limitMin, InitialValue = initialValue };
        sequence.ParameterCollection = sequence.ParameterCollection! with { Parameters = [parameter] };

        // Single works here because the unchanged default project has no issue of its own, so the
        // parameter yields the only one.
        var issue = Assert.Single(ProjectValidator.Validate(project).ValidationIssues);

        Assert.Contains(expected, issue.Issue.Message);
    }

    [Fact]
    public void TimeParameter_WithTheLongTimePrefix_IsAccepted()
    {
        // HasValue false means no issue was returned.
        Assert.False(ParameterValidator.Validate(new ParameterDto("Delay") { PlcOpenType = PlcOpenSimpleDataTypes.TIME, InitialValue = "TIME#1S" }).HasValue);
    }

    [Fact]
    public void WordParameter_WhoseTypeHasNoLimits_IsValidatedWithoutThrowing()
    {
        // WORD is a type with no limits; validation must still end without throwing and without an
        // issue.
        Assert.False(ParameterValidator.Validate(new ParameterDto("Mask") { PlcOpenType = PlcOpenSimpleDataTypes.WORD, InitialValue = "5" }).HasValue);
    }

    [Fact]
    public void Text_HoldingTheGivenPattern_IsReported()
    {
        // DoesNotContain returns an issue when the text holds the pattern, and Motor-1 holds a
        // dash.
        Assert.True(ValueValidator.DoesNotContain("Motor-1", "-").HasValue);
    }

    /// <summary>
    /// Each row pairs a property name of WellKnownProjectIssueIds with a change to the default
    /// diagram. The changes are a further step named start, the first step alone turned into a jump
    /// with no target, and a connection that has a source but no target.
    /// </summary>
    public static TheoryData<string, Func<LogicDiagramDto, LogicDiagramDto>> BrokenDiagrams => new()
    {
        { "IssueLogicDiagramStepNameAlreadyExists", diagram => diagram with { Steps = [.. diagram.Steps, new LogicDiagramStepDto("start") { StepType = StepType.Step }] } },
        { "IssueJumpStepHasNoTarget", diagram => diagram with { Steps = [diagram.Steps[0] with { StepType = StepType.Jump }] } },
        { "IssueLogicDiagramConnectionMustBeConnectedToStep", diagram => diagram with { Connections = [new LogicDiagramConnectionDto("Loose") { Source = diagram.Steps[0].Id, Type = DiagramConnectionType.Standard }] } },
    };

    [Theory]
    [MemberData(nameof(BrokenDiagrams))]
    public void LogicDiagram_WithAFault_IsReportedByTheDiagramCheck(string expectedIssue, Func<LogicDiagramDto, LogicDiagramDto> breakDiagram)
    {
        var diagram = ProjectItemFactory.CreateDefaultProject("Demo", []).Plants[0].HardwareZones[0].Sequences[0].LogicDiagram!;
        // The default diagram is first checked to be valid, so any issue below comes from the
        // change.
        Assert.False(LogicDiagramValidator.Validate(diagram).HasErrors);

        var result = LogicDiagramValidator.Validate(breakDiagram(diagram));

        // The issue id is read from the static property of that name, and GetValue takes null
        // because the property is static.
        var expectedId = (IssueId)typeof(WellKnownProjectIssueIds).GetProperty(expectedIssue)!.GetValue(null)!;
        Assert.Contains(result.ValidationIssues, issue => issue.Issue.Id.Equals(expectedId));
    }

    [Fact]
    public async Task LogicDiagram_WithAStandardConnectionBackToAnEarlierStep_IsReportedWithoutHanging()
    {
        var diagram = ProjectItemFactory.CreateDefaultProject("Demo", []).Plants[0].HardwareZones[0].Sequences[0].LogicDiagram!;
        var a = new LogicDiagramStepDto("A") { StepType = StepType.Step };
        var b = new LogicDiagramStepDto("B") { StepType = StepType.Step };
        LogicDiagramConnectionDto Connect(LogicDiagramStepDto from, LogicDiagramStepDto to) => new("Connection") { Source = from.Id, Target = to.Id, Type = DiagramConnectionType.Standard };
        // a leads to b and b leads back to a over standard connections, which forms a cycle with
        // no repeater.
        diagram = diagram with { Steps = [.. diagram.Steps, a, b], Connections = [Connect(diagram.Steps[0], a), Connect(a, b), Connect(b, a)] };

        // WaitAsync throws TimeoutException after 5 seconds, so a validator that never returns
        // fails the test; the task itself keeps running.
        var result = await Task.Run(() => LogicDiagramValidator.Validate(diagram)).WaitAsync(TimeSpan.FromSeconds(5));

        Assert.Contains(result.ValidationIssues, issue => issue.Issue.Id.Equals(WellKnownProjectIssueIds.IssueEndlessLoopDetected));
    }

    [Fact]
    public void Repeater_WithoutACancelOperand_IsReportedAndDissolvesWithoutAbortSteps()
    {
        var project = ProjectBuildTests.CreateProjectWithRepeater(3, withCancel: false);

        // The missing cancel operand is reported, yet the build still dissolves the repeater.
        Assert.Contains(ProjectValidator.Validate(project).ValidationIssues, issue => issue.Issue.Id.Equals(WellKnownProjectIssueIds.IssueOnlyACancelOperandIsAllowed));
        var dissolved = BridelorProjectCompiler.Build(project).Data.Plants[0].HardwareZones[0].Sequences[0];
        // Seven steps plus the four body steps for iterations two and three, without the two abort
        // steps the build test sees when a cancel operand exists.
        Assert.Equal(7 + 2 * 4, dissolved.LogicDiagram!.Steps.Count);
        Assert.DoesNotContain(dissolved.StepCollection!.Steps, step => step.StepType == StepType.Jump);
    }

    [Fact]
    public void Repeater_LoopingIntoABranch_IsNotBuilt()
    {
        // The loop goes to B2, which lies inside the decision's branch instead of before it.
        var project = ProjectBuildTests.CreateProjectWithRepeater(3, loopTarget: "B2");

        var result = BridelorProjectCompiler.Build(project);

        Assert.True(result.HasErrors);
        Assert.Contains(result.ValidationIssues, issue => issue.Issue.Id.Equals(WellKnownProjectIssueIds.IssueLogicDiagramErrorInLoopDefinition));
    }

    [Fact]
    public async Task Repeater_LoopingIntoADecisionPathThatRunsInACircle_IsReportedWithoutHanging()
    {
        var diagram = ProjectItemFactory.CreateDefaultProject("Demo", []).Plants[0].HardwareZones[0].Sequences[0].LogicDiagram!;
        var steps = new[] { ("Start", StepType.Step), ("D", StepType.Decision), ("Q", StepType.Step), ("P", StepType.Step), ("P2", StepType.Step), ("R", StepType.Repeater), ("End", StepType.Step) }
            .ToDictionary(step => step.Item1, step => new LogicDiagramStepDto(step.Item1) { StepId = new(Guid.NewGuid()), StepType = step.Item2 });
        LogicDiagramConnectionDto Connect(string from, string to, DiagramConnectionType type = DiagramConnectionType.Standard)
            => new("Connection") { Source = steps[from].Id, Target = steps[to].Id, Type = type };
        // The decision D lists its second path first; its first path P - P2 - P never comes back.
        diagram = diagram with
        {
            Steps = steps.Values.ToList(),
            Connections = [Connect("Start", "D"), Connect("D", "Q", DiagramConnectionType.DecisionPath2), Connect("D", "P", DiagramConnectionType.DecisionPath1), Connect("Q", "R"),
                           Connect("R", "End"), Connect("R", "D", DiagramConnectionType.Loop), Connect("P", "P2"), Connect("P2", "P")]
        };

        // Validation runs on another task, so a hang shows up as the delay winning WhenAny.
        var validation = Task.Run(() => LogicDiagramValidator.Validate(diagram));

        Assert.Same(validation, await Task.WhenAny(validation, Task.Delay(TimeSpan.FromSeconds(10))));
        // The validation task has finished at this point, so Result does not block.
        Assert.Contains(validation.Result.ValidationIssues, issue => issue.Issue.Id.Equals(WellKnownProjectIssueIds.IssueEndlessLoopDetected));
    }

    [Fact]
    public void Repositories_BeforeAProjectIsLoaded_RefuseAccess()
    {
        // InitializeRepositories is never called here.
        var repositories = new ProjectRepositoryService();

        Assert.Throws<InvalidOperationException>(() => repositories.StepRepository);
    }

    [Fact]
    public async Task Service_AfterACallRefusedBeforeAProjectIsLoaded_AnswersOtherThreadsToo()
    {
        var parameters = new Bridelor.Project.Model.Service.ParameterService(new ProjectRepositoryService());
        await Assert.ThrowsAsync<InvalidOperationException>(() => parameters.GetAll());

        // A caller on another thread gets the same refusal instead of waiting on a lock left held.
        Task? second = null;
        // A separate thread, not the test's own, calls GetAll. Join waits until that call has
        // returned its task, which must then fail within 5 seconds.
        var thread = new Thread(() => second = parameters.GetAll());
        thread.Start();
        thread.Join();
        await Assert.ThrowsAsync<InvalidOperationException>(() => second!.WaitAsync(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task Repositories_RefusedBeforeLoading_CanStillBeLoadedFromAnotherThread()
    {
        var repositories = new ProjectRepositoryService();
        Assert.Throws<InvalidOperationException>(() => repositories.StepRepository);

        // Loading runs on a pool thread after the refused access on the test thread, and it has to
        // finish within 10 seconds.
        var load = Task.Run(repositories.InitializeRepositories);

        Assert.Same(load, await Task.WhenAny(load, Task.Delay(TimeSpan.FromSeconds(10))));
    }

    [Fact]
    public void StepSpecificInfo_AcceptsOnlyTheKeysListedForItsStepType()
    {
        // The allowed keys differ by step type: a timer takes TimerName and StepMapped, while a
        // jump takes StepMapped but throws ArgumentException for TimerName.
        var timer = new Bridelor.Project.Model.Storage.File.StepSpecificInfoEntity(new(Guid.NewGuid()), StepType.Timer);
        timer.Set("T1", Bridelor.Project.Model.StepSpecificProperties.TimerName);
        timer.Set(new Bridelor.Project.Model.Ids.StepId(Guid.NewGuid()), Bridelor.Project.Model.StepSpecificProperties.StepMapped);
        var jump = new Bridelor.Project.Model.Storage.File.StepSpecificInfoEntity(new(Guid.NewGuid()), StepType.Jump);
        jump.Set(new Bridelor.Project.Model.Ids.StepId(Guid.NewGuid()), Bridelor.Project.Model.StepSpecificProperties.StepMapped);

        Assert.Equal("T1", timer.TimerName);
        Assert.Throws<ArgumentException>(() => jump.Set("T1", Bridelor.Project.Model.StepSpecificProperties.TimerName));
    }

    [Fact]
    public void Sequence_CopiedWithGroups_RefersOnlyToTheGroupsOfTheCopy()
    {
        var original = ProjectItemFactory.CreateDefaultSequenceItem("S1");
        var group = new GroupInfoDto("G");
        original.GroupCollection = original.GroupCollection! with { GroupInfos = [group] };
        // The first step and a parameter both point at the group G, which the copy must replace
        // with its own group.
        original.StepCollection = original.StepCollection with { Steps = [original.StepCollection.Steps[0] with { Group = group.Id }] };
        original.ParameterCollection = original.ParameterCollection with { Parameters = [new ParameterDto("P1") { Group = group.Id }] };

        var copy = Bridelor.Project.Model.ProjectItems.Modification.ItemModification.Copy(original, new(Guid.NewGuid()), new());

        // The copy's sequence info names its own group collection, and each group reference below
        // is found among the copy's groups.
        Assert.Equal(copy.GroupCollection!.Id, copy.SequenceInfo.GroupCollectionId);
        var groups = copy.GroupCollection.GroupInfos.Select(g => g.Id).ToList();
        Assert.Contains(copy.StepCollection.Steps[0].Group, groups);
        Assert.Contains(copy.ParameterCollection.Parameters[0].Group, groups);
    }

    [Fact]
    public void Sequence_CopiedWithAParameterList_GivesTheListANewIdThatItsZonesReferTo()
    {
        var original = ProjectItemFactory.CreateDefaultSequenceItem("S1");
        var list = new ParameterListDto("L1");
        original.ParameterListCollection = original.ParameterListCollection! with { ParameterLists = [list] };
        var zone = new ZoneDto("Z1");
        // The zone refers to the list by id through its input parameter list.
        original.ZoneCollection = original.ZoneCollection! with { Zones = [zone with { SpecificInfo = zone.SpecificInfo with { InputParameterList = list.Id } }] };

        var copy = Bridelor.Project.Model.ProjectItems.Modification.ItemModification.Copy(original, new(Guid.NewGuid()), new());

        var copiedList = Assert.Single(copy.ParameterListCollection!.ParameterLists);
        // The copied list gets a new id, and the copied zone refers to that new id.
        Assert.NotEqual(list.Id, copiedList.Id);
        Assert.Equal(copiedList.Id, Assert.Single(copy.ZoneCollection.Zones).SpecificInfo.InputParameterList);
    }
}
