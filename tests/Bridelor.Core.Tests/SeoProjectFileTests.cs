/*
 * Checks that the legacy project model survives a save and an open with Newtonsoft.Json. One test
 * builds a plant, a hardware zone and a sequence whose members share objects: a jump target, a
 * driver output zone, an input parameter, a system zone and an HMI bind tag. It writes them with
 * SeoSettings, reads them with OpenSettings, and checks that each shared object comes back as one
 * instance and that the JSON writes again unchanged. The other test checks that opening refuses a
 * type the binder does not allow. The two settings differ only in the binder.
 */
using Bridelor.Core;
using Bridelor.Core.BridelorCreatorTypes.HMIPage;
using Newtonsoft.Json;

namespace Bridelor.Core.Tests;

/// <summary>
/// A legacy project is saved and opened as the studio does it (Newtonsoft.Json, TypeNameHandling.Auto and
/// PreserveReferencesHandling.Objects); opening it is the first step of the upgrade to the folder format.
/// </summary>
public class SeoProjectFileTests
{
    /// <summary>
    /// Auto writes a $type only where the runtime type differs from the declared one. Objects
    /// writes $id and $ref, so a shared object is read back as one instance. Ignore skips a
    /// reference loop instead of throwing.
    /// </summary>
    private static readonly JsonSerializerSettings SeoSettings = new()
    {
        TypeNameHandling = TypeNameHandling.Auto,
        PreserveReferencesHandling = PreserveReferencesHandling.Objects,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
    };

    /// <summary>How the studio opens a project or imports a hardware zone: the same settings, with the model's binder.</summary>
    private static readonly JsonSerializerSettings OpenSettings = new()
    {
        TypeNameHandling = TypeNameHandling.Auto,
        PreserveReferencesHandling = PreserveReferencesHandling.Objects,
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        SerializationBinder = new ModelTypesBinder(),
    };

    [Fact]
    public void SavedProjectOpensWithItsItemsLinksAndParents()
    {
        var project = new BridelorCreatorProjectSettings { ProjectName = "Line1", ProjectFilePath = "Line1.seo" };
        var plant = new BridelorCreatorPlant { Name = "Plant" };
        var hwZone = new BridelorCreatorHwZone { Name = "HwZone1", ParentPlant = plant };
        var sequence = new BridelorCreatorSequence { Name = "Sequence1", ParentHwZone = hwZone };
        project.BridelorCreatorPlants.Add(plant);
        plant.HwZones.Add(hwZone);
        hwZone.Sequences.Add(sequence);

        var speed = new BridelorCreatorParameter { Name = "Speed", VariableName = "rSpeed", TwinCatDataType = ParameterTwinCatType.REAL };
        sequence.Parameters.Add(speed);
        // The zone takes its index from GetNextZoneId and refers to speed, which is also in
        // Parameters, so that object is written once and referenced from the other place.
        var input = new BridelorCreatorZoneIn { ID = Guid.NewGuid(), Name = "Sensor", ZoneValueIndex = sequence.GetNextZoneId(), InputParameter = speed };
        sequence.Zones.Add(input);
        var start = sequence.AddStep();
        var timer = sequence.AddStepTimer();
        // The timer's system zones go into the sequence, where the check below expects exactly one
        // zone that is both the timer's and a system zone.
        sequence.AddTimerSystemZones(timer);
        var jump = sequence.AddStepJump();
        jump.JumpStep = start;
        start.ZoneValues[input.ZoneValueIndex] = 1;
        var driver = new BridelorCreatorDriver { Name = "FB_Valve", FriendlyName = "Valve1" };
        driver.Outputs.Add(new BridelorCreatorDriverOutput { Name = "xOpen", ZoneIn = input, ParentDriver = driver });
        sequence.Drivers.Add(driver);
        var page = new HMIPageItem { Name = "Page1" };
        page.ShapeBinds.Add(new HMIBindItem { ShapeId = "Lamp1", Tag = input });
        project.HMIPages.Add(page);

        var json = JsonConvert.SerializeObject(project, Formatting.Indented, SeoSettings);
        var opened = JsonConvert.DeserializeObject<BridelorCreatorProjectSettings>(json, OpenSettings)!;

        var openedSequence = opened.BridelorCreatorPlants[0].HwZones[0].Sequences[0];
        var openedJump = openedSequence.Steps.OfType<BridelorCreatorStepJump>().Single();
        var openedTimer = openedSequence.Steps.OfType<BridelorCreatorStepTimer>().Single();
        var openedInput = openedSequence.Zones.OfType<BridelorCreatorZoneIn>().Single();
        // Same, not Equal: each $ref must resolve to the very instance read at its $id.
        Assert.Same(openedSequence.Steps[0], openedJump.JumpStep);
        Assert.Same(openedInput, openedSequence.Drivers[0].Outputs[0].ZoneIn);
        Assert.Same(openedSequence.Parameters[0], openedInput.InputParameter);
        Assert.Same(openedTimer.SystemZones.Single(), openedSequence.Zones.Single(z => z.IsSystemZone));
        Assert.Equal(1, openedSequence.Steps[0].ZoneValues[openedInput.ZoneValueIndex]);
        // The jump's ParentSequence is not set directly here, yet it must point at the opened
        // sequence.
        Assert.Same(openedSequence, openedJump.ParentSequence);
        Assert.Same(opened.BridelorCreatorPlants[0].HwZones[0], openedSequence.ParentHwZone);
        Assert.Same(openedSequence.Drivers[0], openedSequence.Drivers[0].Outputs[0].ParentDriver);
        // The sequence name and the variable name are joined by a dot: Sequence1 and rSpeed give
        // Sequence1.rSpeed.
        Assert.Equal("Sequence1.rSpeed", openedSequence.Parameters[0].VariableNameFullyQualified);
        Assert.Equal(json, JsonConvert.SerializeObject(opened, Formatting.Indented, SeoSettings));
        // These settings lack the loop handling and the binder, matching how a hardware zone is
        // exported; the zone read back with OpenSettings must write the same JSON.
        var exportSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto, PreserveReferencesHandling = PreserveReferencesHandling.Objects };
        var hwZoneJson = JsonConvert.SerializeObject(hwZone, Formatting.Indented, exportSettings);
        Assert.Equal(hwZoneJson, JsonConvert.SerializeObject(JsonConvert.DeserializeObject<BridelorCreatorHwZone>(hwZoneJson, OpenSettings), Formatting.Indented, exportSettings));
    }

    [Fact]
    public void ProjectFile_NamingATypeOutsideTheModel_IsRefused()
    {
        var project = new BridelorCreatorProjectSettings { ProjectName = "Line1" };
        var page = new HMIPageItem { Name = "Page1" };
        // The tag is a List<string>, a type outside the model, so reading this file with the
        // binder must fail.
        page.ShapeBinds.Add(new HMIBindItem { ShapeId = "Label1", Tag = new List<string> { "Text" } });
        project.HMIPages.Add(page);

        var json = JsonConvert.SerializeObject(project, SeoSettings);

        Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<BridelorCreatorProjectSettings>(json, OpenSettings));
    }
}
