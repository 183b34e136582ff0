/*
 * Builds the solution service by hand from Bridelor.Project's internal repositories and JSON
 * storage handler, which are created through reflection. It then takes one solution through
 * create, close, reopen and close. After reopening, it follows stored ids from plant to hardware
 * zone to sequence to step collection through the info services. It checks the default content:
 * one project named after the folder, a single "Start" step, and an HMI item that has settings. A
 * second test checks the default "Groups" text.
 */
using System.Reflection;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage;
using GarreZa.Driver.Services;
using GarreZa.FileHandle;
using GarreZa.Features.RecentProjectItems.Model;
using GarreZa.Project.Model.ProjectItems;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Service;
using GarreZa.Project.Storage.Repository.FileRepositories;

namespace GarreZa.Tests;

/// <summary>
/// The solution service as the studio joins it, over the project repositories of Bridelor.Project.
/// </summary>
public class SolutionTests
{
    /// <summary>
    /// Bridelor.Project keeps its repositories and file handler internal; the studio gets them from
    /// the service container, the tests create them here.
    /// </summary>
    internal static object CreateInternal(string typeName) =>
        Activator.CreateInstance(typeof(PlantInfoService).Assembly.GetType(typeName, true)!, nonPublic: true)!;

    /// <summary>
    /// The same storage handler type is used here for the solution services and in the upgrade
    /// test.
    /// </summary>
    internal static object FileStorageHandler() =>
        CreateInternal("Bridelor.Project.Storage.Repository.RepositoryCommon.JsonFileStorageHandler");

    [Fact]
    public async Task NewSolution_IsWrittenToItsFolder_ReopenedAndClosed()
    {
        // Every info service in this test reads through this one repository service instance.
        var repositories = (IProjectRepositoryService)CreateInternal("Bridelor.Project.Storage.Repository.ProjectRepositoryService");
        var handler = FileStorageHandler();
        var projectConfigurations = new ProjectConfigurationService();
        var solutionConfigurations = (SolutionConfigurationService)Activator.CreateInstance(typeof(SolutionConfigurationService), handler, projectConfigurations)!;
        // The arguments must follow the constructor's parameter order; one dependency is passed as
        // null.
        var solutions = (SolutionService)Activator.CreateInstance(typeof(SolutionService), handler, new FunctionLibraryTemplateService(),
            new ProjectFileWatcher(new ProjectRepositoryAdapter(repositories)), new FileService(), projectConfigurations,
            new PlantInfoService(repositories), new HardwareZoneInfoService(repositories), new ProjectItemAddHelperService(repositories), null,
            new SequenceInfoService(repositories), solutionConfigurations, Activator.CreateInstance(typeof(PlantInfoService).Assembly.GetType("Bridelor.Project.Model.Service.FunctionLibraryInfoService", true)!, repositories),
            new HmiInfoService(repositories), new RecentSolutionItemService())!;
        // The folder name "Line1" is expected back as the solution's name.
        var solutionDirectory = Path.Combine(Directory.CreateTempSubdirectory("garreza").FullName, "Line1");

        var created = await solutions.CreateNewSolution(solutionDirectory);
        // Closing before reopening makes the reopen start from no loaded solution, which the next
        // line checks.
        solutions.UnregisterSolution();
        Assert.True(solutions.LoadedSolutionInfo.HasNoValue);
        // The reopen uses the solution file path that creation returned.
        var reopened = await solutions.LoadSolution(created.Value.FullFilePath);

        var project = Assert.Single(reopened.Value.LoadedProjects.Values);
        Assert.Equal("Line1", reopened.Value.SolutionConfiguration.Name);
        // Assert.Single returns the one plant node, and its instance Guid becomes the PlantId read
        // next.
        var plantNode = Assert.Single(project.ProjectConfiguration.Children.Values, node => node.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.PlantInfo));
        var plant = await new PlantInfoService(repositories).Get(new PlantId(plantNode.ItemInfo.InstanceId.Guid));
        // Each Assert.Single passes its only id down to the next lookup: hardware zone, then
        // sequence, then steps.
        var hwZone = await new HardwareZoneInfoService(repositories).Get(Assert.Single(plant.HwZoneIds));
        var sequence = await new SequenceInfoService(repositories).Get(Assert.Single(hwZone.SequenceIds));
        var steps = await new StepService(repositories).Get(sequence.StepCollectionId);
        Assert.Equal("Start", Assert.Single(steps.Steps).Name);
        Assert.Contains(project.ProjectConfiguration.Children.Values, node => node.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HmiInfo)
            && node.Children.Values.Any(child => child.ItemInfo.TypeId.Equals(WellKnownProjectItemTypes.HmiSettings)));

        // Closing after a reopen must also leave no loaded solution.
        solutions.UnregisterSolution();
        Assert.True(solutions.LoadedSolutionInfo.HasNoValue);
    }

    [Fact]
    public void NewProjectTexts_HoldTheGroupsText()
    {
        // Single fails if no default text, or more than one, carries the Groups id.
        var groups = Assert.Single(SystemLocalizationNew.GetDefaults(), text => text.Id.Equals(SystemLocalizationNew.Groups));

        Assert.Equal(("Groups", "Groups"), (groups.Key, groups.DefaultLocalization));
    }
}
