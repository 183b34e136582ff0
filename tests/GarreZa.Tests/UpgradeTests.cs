/*
 * Builds an old project in memory and writes it as JSON into a temporary folder. It holds one
 * plant, hardware zone and sequence, two steps, an input zone bound to an INT parameter with one
 * cross-interlock value, and diagram XML that links the steps. The upgrade helper then converts it
 * into that same folder. The files under the new project's "Seo" folder are loaded into fresh
 * repositories, and each item is read back through the info services. The test checks that ids,
 * names, types, the zone's signal mode, the interlock target, the diagram order and link, and the
 * target system came through.
 */
using Bridelor.Core;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Service;
using Bridelor.Project.Model.Types;
using Bridelor.Project.Model.WellKnownIds;
using Bridelor.Project.Storage;
using Calsavex.PlcOpen.Types;
using Calsavex.Shared.Storage;
using GarreZa.Driver.Services;
using GarreZa.Project.Model.Services;
using GarreZa.Project.Upgrade.UpgradeFromOld;
using Newtonsoft.Json;

namespace GarreZa.Tests;

/// <summary>
/// An old single-file .seo project is upgraded to the folder format and read back through the
/// project repositories.
/// </summary>
public class UpgradeTests
{
    [Fact]
    public async Task OldSeoProject_IsUpgradedToTheFolderFormat()
    {
        // This folder both holds the old .seo file and receives the upgraded project.
        var folder = Directory.CreateTempSubdirectory("garreza-seo").FullName;
        // The same parameter object goes into the zone's InputParameter and into the sequence's
        // parameter list; its ID is later expected on the loaded zone.
        var parameter = new BridelorCreatorParameter { Name = "Speed", TwinCatDataType = ParameterTwinCatType.INT };
        // DiagramShapeID ties each step to a Shape element of the sequence's DiagramXML.
        var start = new BridelorCreatorStep { Name = "Start", UniqueID = Guid.NewGuid(), DiagramShapeID = Guid.NewGuid().ToString() };
        var wait = new BridelorCreatorStep { Name = "Wait", UniqueID = Guid.NewGuid(), DiagramShapeID = Guid.NewGuid().ToString() };
        var zone = new BridelorCreatorZoneIn { ID = Guid.NewGuid(), Name = "Sensor", InputMode = BridelorCreatorZoneSignalModeIn.PlcInput, InputParameter = parameter };
        zone.ZoneCrossInterlockValues.Add(true);
        // The two shapes carry the steps' shape ids, and one connection runs from Start to Wait.
        // The upgrade is expected to keep that order and that link.
        var sequence = new BridelorCreatorSequence { ID = Guid.NewGuid(), Name = "Sequence1",
            DiagramXML = $"<Diagram><Shape Id=\"{start.DiagramShapeID}\" Position=\"10,20\" Size=\"100,20\" /><Shape Id=\"{wait.DiagramShapeID}\" Position=\"10,80\" Size=\"100,20\" />"
                + $"<Connection Id=\"c1\" Source=\"{start.DiagramShapeID}\" Target=\"{wait.DiagramShapeID}\" /></Diagram>" };
        sequence.Steps.Add(start);
        sequence.Steps.Add(wait);
        sequence.Zones.Add(zone);
        sequence.Parameters.Add(parameter);
        var hwZone = new BridelorCreatorHwZone { ID = Guid.NewGuid(), Name = "HwZone1" };
        hwZone.Sequences.Add(sequence);
        var plant = new BridelorCreatorPlant { ID = Guid.NewGuid(), Name = "Plant" };
        plant.HwZones.Add(hwZone);
        var oldProject = new BridelorCreatorProjectSettings { ProjectName = "Press", ProjectFilePath = Path.Combine(folder, "Press.seo") };
        // The test expects this target entry to come back as the BoschctrlXCORE model.
        oldProject.GenerationSettings.TargetSystem = BridelorCreatorTargetSystems.Targets[2];
        oldProject.BridelorCreatorPlants.Add(plant);
        // TypeNameHandling.Auto writes $type wherever an object's type differs from its declared
        // type. PreserveReferencesHandling writes the shared parameter once and refers to it from
        // its other uses.
        File.WriteAllText(oldProject.ProjectFilePath, JsonConvert.SerializeObject(oldProject, new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects, ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        }));

        var upgradeHelper = (ProjectUpgradeHelper)Activator.CreateInstance(typeof(ProjectUpgradeHelper), SolutionTests.FileStorageHandler(), new FunctionLibraryTemplateService())!;
        // The helper returns the new project directory and whether a project was created.
        var (projectDirectory, created) = await upgradeHelper.UpgradeToNewProjectStructure(oldProject, folder);

        Assert.True(created);
        // The old .seo file is expected in the new project directory, next to exactly one .seoproj
        // file.
        Assert.True(File.Exists(Path.Combine(projectDirectory, "Press.seo")));
        Assert.Single(Directory.GetFiles(projectDirectory, "*.seoproj"));
        var repositories = (IProjectRepositoryService)SolutionTests.CreateInternal("Bridelor.Project.Storage.Repository.ProjectRepositoryService");
        // Every file under the Seo folder, including subfolders, is wrapped as storage information
        // with a default first argument.
        var files = Directory.GetFiles(Path.Combine(projectDirectory, "Seo"), "*", SearchOption.AllDirectories)
            .Select(file => (IItemStorageInformation)ItemStorageInformation.CreateNewFromTypeFile(default, file)).ToList();
        // Each repository that InitializeRepositories returns is given the whole file list, so any
        // item can be read back.
        foreach (var receiver in repositories.InitializeRepositories())
        {
            receiver.ReInit(files);
        }

        var loadedPlant = await new PlantInfoService(repositories).Get(new PlantId(plant.ID));
        Assert.Equal([new HardwareZoneId(hwZone.ID)], loadedPlant.HwZoneIds);
        var loadedSequence = await new SequenceInfoService(repositories).Get(new SequenceId(sequence.ID));
        var steps = await new StepService(repositories).Get(loadedSequence.StepCollectionId);
        Assert.Equal(["Start", "Wait"], steps.Steps.Select(step => step.Name));
        var zones = await new ZoneService(repositories).Get(loadedSequence.ZoneCollectionId);
        var loadedZone = Assert.Single(zones.Zones);
        Assert.Equal(ZoneType.In, loadedZone.SpecificInfo.ZoneType);
        // The old PlcInput input mode is expected as the Digital signal mode.
        Assert.Equal(ZoneSignalMode.Digital, loadedZone.SpecificInfo.InputMode);
        Assert.Equal(new ParameterId(parameter.ID), loadedZone.SpecificInfo.InputParameter);
        var interlock = Assert.Single((await new ZoneInterlockService(repositories).Get(loadedSequence.InterlockCollectionId)).Interlocks);
        // The single true cross-interlock value becomes one interlock value whose target is the
        // zone itself.
        Assert.Equal(zone.ID, Assert.Single(interlock.Values).TargetZone.Guid);
        var parameters = await new ParameterService(repositories).Get(loadedSequence.ParameterCollectionId);
        Assert.Equal(PlcOpenSimpleDataTypes.INT, Assert.Single(parameters.Parameters).PlcOpenType);
        var diagram = await new LogicDiagramService(repositories).Get(loadedSequence.LogicDiagramId);
        // Diagram steps are expected in Start, Wait order, and the single link runs from the first
        // step to the second.
        Assert.Equal([new StepId(start.UniqueID), new StepId(wait.UniqueID)], diagram.Steps.Select(step => step.StepId));
        var link = Assert.Single(diagram.Connections);
        Assert.Equal((diagram.Steps[0].Id, diagram.Steps[1].Id), (link.Source, link.Target));
        var target = Assert.Single(await new TargetSystemInfoService(repositories).GetAll());
        Assert.Equal(TargetSystemModel.BoschctrlXCORE, target.TargetSystemModel);
    }
}
