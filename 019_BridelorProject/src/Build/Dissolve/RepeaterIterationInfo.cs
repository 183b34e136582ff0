/*
 * Describes one iteration of a dissolved repeater and creates its pair of system zones. Each
 * Create call makes two fresh Guid-based zone ids. The set zone goes at index 0, and the reset
 * zone goes at index 1 with inverted input. Both are InOut, and each receives the other's id as
 * its partner. The RepeaterInfo overload forwards the repeater step and the repeater and target
 * diagram step ids to the main overload.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Helper;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Build.Dissolve;

internal class RepeaterIterationInfo {
    public int Iteration { get; init; }
    public ZoneDto Zone { get; init; }
    public ZoneDto ZoneInverted { get; init; }
    public StepId FirstStep { get; init; }
    internal StepDto RepeaterStep { get; private set; }
    internal LogicDiagramStepId RepeaterDiagramStepId { get; private set; }
    internal LogicDiagramStepId LoopTargetDiagramStepId { get; private set; }
    internal List<StepId> AllLoopSteps { get; private set; }
    internal DissolveItems DissolveItems { get; private set; }

    private RepeaterIterationInfo(ZoneDto zone, ZoneDto zoneInverted, int iteration, StepId firstStep) {
        this.Zone = zone;
        this.ZoneInverted = zoneInverted;
        this.Iteration = iteration;
        this.FirstStep = firstStep;
    }

    /// <summary>
    /// Because the zone ids are new Guids, calling this twice for the same iteration yields two
    /// distinct zone pairs with identical names.
    /// </summary>
    public static RepeaterIterationInfo Create(StepDto repeaterStep, int iteration,
        List<StepId> allLoopSteps,
        DissolveItems dissolveItems,
        LogicDiagramStepId repeaterDiagramStep,
        LogicDiagramStepId loopStep,
        StepId firstStep) {
        var repeaterName = repeaterStep.Name;
        var zoneId = new ZoneId(Guid.NewGuid());
        var zoneInvertedId = new ZoneId(Guid.NewGuid());

        ZoneDto zone = SystemZoneBuilder.Create(zoneId)
                .SetZoneName(CreateRepeaterName(SystemZoneType.RepeaterSet, repeaterName, iteration))
                .SetIndex(0)
                .SetSystemZoneType(SystemZoneType.RepeaterSet, zoneInvertedId)
                .SetZoneType(ZoneType.InOut)
                .Build();

        ZoneDto zoneInverted = SystemZoneBuilder.Create(zoneInvertedId)
                .SetZoneName(CreateRepeaterName(SystemZoneType.RepeaterReset, repeaterName, iteration))
                .SetIndex(1)
                .SetSystemZoneType(SystemZoneType.RepeaterReset, zoneId)
                .SetZoneType(ZoneType.InOut)
                .SetInputInverted(true)
                .Build();

        return new RepeaterIterationInfo(zone, zoneInverted, iteration, firstStep) {
            RepeaterStep = repeaterStep,
            RepeaterDiagramStepId = repeaterDiagramStep,
            LoopTargetDiagramStepId = loopStep,
            AllLoopSteps = allLoopSteps,
            DissolveItems = dissolveItems,
        };
    }

    public static RepeaterIterationInfo Create(RepeaterInfo repeaterInfo,
        DissolveItems dissolveItems,
        int iteration, 
        StepId firstStep,
        List<StepId> allLoopSteps) {
        return Create(repeaterInfo.RepeaterStep, iteration, allLoopSteps, dissolveItems,
            repeaterInfo.RepeaterDiagramStepId, repeaterInfo.RepeaterTargetDiagramStepId, firstStep);
    }

    /// <summary>
    /// Builds prefix + repeater name + "_" + iteration, adding "_Inv" only for the reset zone. For
    /// example, repeater "R" in iteration 2 gives prefix + "R_2" and prefix + "R_2_Inv".
    /// </summary>
    private static string CreateRepeaterName(SystemZoneType sysZoneType, string repeaterName, int iteration) {
        var postfix = string.Empty;
        if (sysZoneType == SystemZoneType.RepeaterReset) {
            postfix = "_Inv";
        }

        return SystemZoneInfo.GetZonePrefix(sysZoneType) + repeaterName + "_" + iteration + $"{postfix}";
    }
}
