/*
 * Builds a legacy project settings tree by hand (one plant, one hardware zone, one sequence
 * holding one parameter) and sets it on the old current-project service taken from the studio's
 * registered services. It then checks that the parameter service, asked for that sequence's ID,
 * returns exactly that parameter with its fields intact.
 */
using Bridelor.Core;
using Bridelor.Project.Model.Ids;
using GarreZa.Features.Parameters.Common.Service;
using GarreZa.Project.Service;
using Microsoft.Extensions.DependencyInjection;

namespace GarreZa.Tests;

/// <summary>
/// The studio's parameter service over the legacy project model, as the old editors read a sequence's parameters.
/// </summary>
public class ParameterServiceTests
{
    [Fact]
    public void GetAll_OfASequence_KeepsUnitSectionAndInitialValue()
    {
        var sequence = new BridelorCreatorSequence { ID = Guid.NewGuid() };
        sequence.Parameters.Add(new BridelorCreatorParameter { ID = Guid.NewGuid(), Name = "Speed", Unit = "mm/s", Section = "Drive", InitialValue = "12" });
        var hwZone = new BridelorCreatorHwZone();
        hwZone.Sequences.Add(sequence);
        var plant = new BridelorCreatorPlant();
        plant.HwZones.Add(hwZone);
        var settings = new BridelorCreatorProjectSettings();
        settings.BridelorCreatorPlants.Add(plant);
        var project = StartTests.Services().GetRequiredService<ICurrentProjectServiceOld>();
        // The parameter service below is built on this same service instance, so it reads the tree
        // just set.
        project.SetProjectSettings(settings);

        // Assert.Single fails if the lookup by the sequence's Guid finds no parameter or more than
        // one.
        var parameter = Assert.Single(new ParameterService(project).GetAll(new SequenceId(sequence.ID)));

        Assert.Equal(("Speed", "mm/s", "Drive", "12"), (parameter.Name, parameter.Unit, parameter.Section, parameter.InitialValue));
    }
}
