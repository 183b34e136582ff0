/*
 * Checks that a project survives a round trip through its storage, plus three smaller storage
 * rules. The main test builds a default project in memory and writes each item through its model
 * service into a new temporary folder. It then unloads the repositories, rebuilds storage
 * information from the files it finds and hands that to newly initialized repositories before
 * comparing what they return with the originals. The order matters: repositories are reset before
 * the first Add and unloaded before the reload, so the second set can only start from the folder's
 * files. The other tests check HMI mapping defaults, a connection point's description, and saving
 * after a failed load.
 */
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage;
using Bridelor.Project.Storage.FileHmi;
using Bridelor.Project.Storage.Repository.FileRepositories;
using Calsavex.AppFactory;
using Calsavex.Shared.Dto;
using Calsavex.Shared.Storage;
using GarreZa.Project.Model.Services;

namespace Bridelor.Project.Tests;

/// <summary>
/// A new project is written item by item through the model services into a project folder and read
/// back by freshly loaded repositories, as the studio does when it creates and reopens a project.
/// </summary>
public class ProjectStorageTests
{
    [Fact]
    public async Task DefaultProject_SavedThroughTheServices_LoadsBackFromTheFolder()
    {
        // Services are registered before any of them is resolved, because the GetService call on
        // the next line depends on it.
        AppServices.RegisterServices(new ServiceRegistrationArgs(), "Bridelor.");
        var repositories = AppServices.GetService<IProjectRepositoryService>();
        // Each run gets its own new temporary folder, so files from earlier runs cannot add to the
        // file count checked after the reload.
        var folder = Directory.CreateTempSubdirectory("bridelor").FullName;

        // The default project is expected to hold at least one plant, hardware zone and sequence,
        // and the indexes below take the first of each.
        var project = ProjectItemFactory.CreateDefaultProject("Demo", []);
        var plant = project.Plants[0];
        var hwZone = plant.HardwareZones[0];
        var sequence = hwZone.Sequences[0];
        // A record copy carries the password, so the project's own value is left untouched. This
        // copy is what gets saved and later compared.
        var targetSystem = project.TargetSystemInfo with { OpcUaPassword = "secret-pw" };

        // Every repository is reset with an empty list of storage entries before anything is
        // added.
        foreach (var receiver in repositories.InitializeRepositories())
        {
            receiver.ReInit([]);
        }
        // Builds an item's file path from the folder, its id and its item type, so each Add below
        // pairs an item with its own well-known type.
        string PathOf(IStorageDto dto, Model.Ids.ProjectItemTypeId type) => ProjectFileHelper.ToProjectItemFilePath(folder, dto.Id, type);
        // Each of the eight Add calls writes one item, and the count of eight files after the
        // reload rests on this.
        await new TargetSystemInfoService(repositories).Add(targetSystem, PathOf(targetSystem, WellKnownProjectItemTypes.TargetSystemInfo));
        await new PlantInfoService(repositories).Add(plant.PlantInfo, PathOf(plant.PlantInfo, WellKnownProjectItemTypes.PlantInfo));
        await new HardwareZoneInfoService(repositories).Add(hwZone.HardwareZoneInfo, PathOf(hwZone.HardwareZoneInfo, WellKnownProjectItemTypes.HwZoneInfo));
        await new SequenceInfoService(repositories).Add(sequence.SequenceInfo, PathOf(sequence.SequenceInfo, WellKnownProjectItemTypes.SequenceInfo));
        // The default sequence is expected to carry its step, diagram and zone collections; '!'
        // only silences the nullable warning.
        await new StepService(repositories).Add(sequence.StepCollection!, PathOf(sequence.StepCollection!, WellKnownProjectItemTypes.StepCollection));
        await new LogicDiagramService(repositories).Add(sequence.LogicDiagram!, PathOf(sequence.LogicDiagram!, WellKnownProjectItemTypes.LogicDiagram));
        await new ZoneService(repositories).Add(sequence.ZoneCollection!, PathOf(sequence.ZoneCollection!, WellKnownProjectItemTypes.ZoneCollection));
        // The first group info is stored under the GroupCollection item type.
        await new GroupInfoService(repositories).Add(plant.GroupInfos[0], PathOf(plant.GroupInfos[0], WellKnownProjectItemTypes.GroupCollection));

        // Reopen: new repositories load whatever files the folder holds.
        repositories.UnloadRepositories();
        // Storage information is rebuilt from the file paths alone, one entry per file found. It
        // is cast so the list has the element type ReInit is given.
        var files = Directory.GetFiles(folder).Select(file => (IItemStorageInformation)ItemStorageInformation.CreateNewFromTypeFile(default, file)).ToList();
        foreach (var receiver in repositories.InitializeRepositories())
        {
            receiver.ReInit(files);
        }

        // Eight files means one per Add and no extra files written by the services.
        Assert.Equal(8, files.Count);
        // The name is expected to be derived by the factory from the project name "Demo".
        var loadedPlant = await new PlantInfoService(repositories).Get(plant.PlantInfo.Id);
        Assert.Equal("Plant_Demo", loadedPlant.Name);
        Assert.Equal(plant.PlantInfo.HwZoneIds, loadedPlant.HwZoneIds);
        var hwZoneService = new HardwareZoneInfoService(repositories);
        Assert.Equal(hwZone.HardwareZoneInfo.SequenceIds, (await hwZoneService.Get(hwZone.HardwareZoneInfo.Id)).SequenceIds);
        // GetAllCmzCollectionIds takes no id; with one hardware zone saved, its result is compared
        // with that zone's list.
        Assert.Equal(hwZone.HardwareZoneInfo.CmzCollectionIds, await hwZoneService.GetAllCmzCollectionIds());
        var loadedSequence = await new SequenceInfoService(repositories).Get(sequence.SequenceInfo.Id);
        // The lookups below use ids read back from the loaded sequence, so a wrong link in its
        // file makes them fail.
        Assert.Equal(sequence.StepCollection!.Id, loadedSequence.StepCollectionId);
        var loadedSteps = await new StepService(repositories).Get(loadedSequence.StepCollectionId);
        // Assert.Equal compares the two name sequences element by element, so the step order must
        // be kept too.
        Assert.Equal(sequence.StepCollection.Steps.Select(step => step.Name), loadedSteps.Steps.Select(step => step.Name));
        var loadedDiagram = await new LogicDiagramService(repositories).Get(loadedSequence.LogicDiagramId);
        Assert.Equal(sequence.LogicDiagram!.Steps.Select(step => step.StepId), loadedDiagram.Steps.Select(step => step.StepId));
        // For the zone collection only its existence is checked.
        Assert.True(await new ZoneService(repositories).Exists(loadedSequence.ZoneCollectionId));
        Assert.Equal(plant.GroupInfos[0].Name, (await new GroupInfoService(repositories).Get(plant.GroupInfos[0].Id)).Name);

        // The controller password is stored encrypted and read back in plain text.
        var loadedTarget = await new TargetSystemInfoService(repositories).Get(targetSystem.Id);
        Assert.Equal("secret-pw", loadedTarget.OpcUaPassword);
        // Single requires exactly one file with the target-info extension among those found.
        var targetFile = files.Single(file => file.Destination.EndsWith(ProjectFileHelper.FileExtensionBridelorTargetInfo)).Destination;
        // Read as raw text, the stored file must not contain the password in plain form.
        Assert.DoesNotContain("secret-pw", File.ReadAllText(targetFile));
    }

    [Fact]
    public void HmiElement_StoredWithoutItsLayoutValues_LoadsWithDefaults()
    {
        // An element whose file holds none of its keyed values falls back to the keys' defaults.
        var stored = new HmiInfoEntity { PageCollections = [new() { Pages = [new() { Content = new() { Elements = [new HmiElementEntity { Name = "Lamp" }] } }] }] };

        // The nested initializers create exactly one page collection, page and element, so this
        // index chain reaches the "Lamp" element.
        var loaded = HmiInfoMapper.Map(stored).PageCollections[0].Pages[0].Content.Elements[0];

        // Comparing all four values as one tuple reports every one of them when any differs.
        Assert.Equal((0.0, 0.0, 0.0, 0.0), (loaded.PositionX, loaded.PositionY, loaded.Width, loaded.Height));
        Assert.Equal(string.Empty, loaded.BackgroundColor);
        Assert.Equal(default, loaded.ProcessValue);
    }

    [Fact]
    public void FunctionConnectionPoint_KeepsItsDescriptionAndVariableNameApart()
    {
        // The point gets its description through the initializer before the keyed variable name is
        // set.
        var point = new Bridelor.Project.Model.Dto.FunctionConnectionPointDefinitionDto("Valve") { Description = "Main valve" };
        point.Set(WellKnownFunctionConnectionPointPropertyKeys.VariableName, "bValve");

        // Setting the variable name must leave the description as it was, so the two values are
        // held apart.
        Assert.Equal("Main valve", point.Description);
    }

    [Fact]
    public async Task Repository_AfterAnEmptyFileFailedToLoad_StillSavesFromAnotherThread()
    {
        var folder = Directory.CreateTempSubdirectory("bridelor").FullName;
        var groups = ProjectItemFactory.CreateDefaultProject("Demo", []).Plants[0].GroupInfos[0];
        // An empty file with the group-info extension is a file that cannot be loaded.
        var emptyFile = Path.Combine(folder, "broken." + ProjectFileHelper.FileExtensionBridelorGroupInfo);
        File.WriteAllText(emptyFile, "");
        var repository = new GroupInfoRepository();

        // Loading it must throw; ThrowsAny accepts any exception type.
        Assert.ThrowsAny<Exception>(() => repository.ReInit([ItemStorageInformation.CreateNewFromTypeFile(default, emptyFile)]));
        // The same repository is then reset with no entries and must still accept new work.
        repository.ReInit([]);
        // Add runs on a thread-pool thread, not on the test thread that saw the failed load.
        var save = Task.Run(() => repository.Add(groups, ProjectFileHelper.ToProjectItemFilePath(folder, groups.Id, WellKnownProjectItemTypes.GroupCollection)));

        // WhenAny returns the save only if it finishes within ten seconds; otherwise the delay
        // wins and the test fails, which catches a save that never completes.
        Assert.Same(save, await Task.WhenAny(save, Task.Delay(TimeSpan.FromSeconds(10))));
    }
}
