/*
 * Checks that the legacy project service stays usable after calls that fail. The service is
 * resolved from the studio's registered services and given a one-plant project. The first two
 * tests make a call with an unknown id throw, then require a call from a fresh thread to finish
 * within ten seconds, so a lock the failing call left held shows up as a timeout. The third saves
 * into a folder that does not exist and expects the unsaved-changes flag to stay set.
 */
using Bridelor.Core;
using Bridelor.Project.Model.Ids;
using GarreZa.Project.Service;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// The studio's project service over the legacy project model, as the old editors use it.
/// </summary>
public class CurrentProjectServiceTests
{
    /// <summary>
    /// One plant holding one hardware zone with one sequence. The project file lies in a new
    /// temporary subdirectory, so no two tests share a file.
    /// </summary>
    private static ICurrentProjectServiceOld LoadedProject()
    {
        var hwZone = new BridelorCreatorHwZone();
        hwZone.Sequences.Add(new BridelorCreatorSequence { ID = Guid.NewGuid() });
        var plant = new BridelorCreatorPlant();
        plant.HwZones.Add(hwZone);
        var settings = new BridelorCreatorProjectSettings { ProjectFilePath = Path.Combine(Directory.CreateTempSubdirectory("garreza").FullName, "Press.seo") };
        settings.BridelorCreatorPlants.Add(plant);
        var project = StartTests.Services().GetRequiredService<ICurrentProjectServiceOld>();
        project.SetProjectSettings(settings);
        return project;
    }

    /// <summary>
    /// The service lock is held per thread; another thread that cannot get it waits.
    /// </summary>
    private static bool RunsOnAnotherThread(Action action)
    {
        // A background thread cannot keep the test process alive if it stays blocked on the lock.
        var thread = new Thread(() => action()) { IsBackground = true };
        thread.Start();
        // Join returns false if the thread has not finished after ten seconds.
        return thread.Join(TimeSpan.FromSeconds(10));
    }

    [Fact]
    public void GetPlant_OfAnUnknownId_LeavesTheServiceFreeForOtherThreads()
    {
        var project = LoadedProject();

        // Any exception type passes; the point is what state the service is left in afterwards.
        Assert.ThrowsAny<Exception>(() => project.GetPlant(new PlantId(Guid.NewGuid())));

        Assert.True(RunsOnAnotherThread(() => project.GetAllSequences()));
    }

    [Fact]
    public void GetAvailableParameters_OfAnUnknownSequence_LeavesTheServiceFreeForOtherThreads()
    {
        var project = LoadedProject();

        Assert.ThrowsAny<Exception>(() => project.GetAvailableParameters(new SequenceId(Guid.NewGuid())));

        Assert.True(RunsOnAnotherThread(() => project.GetAllSequences()));
    }

    [Fact]
    public void SaveAs_IntoAFolderThatIsGone_KeepsTheChangesUnsaved()
    {
        var project = LoadedProject();

        // The random Guid folder is never created, so the directory of the target path does not
        // exist.
        project.SaveAsProject(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Press.seo"));

        Assert.True(project.ProjectHasUnsavedChanges);
    }
}
