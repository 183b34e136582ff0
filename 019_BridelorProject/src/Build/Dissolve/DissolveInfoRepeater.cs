/*
 * Builds everything a dissolved repeater needs across all its iterations and gathers it into one
 * DissolveItems container. Create is the only way in. It first collects two system zones per
 * iteration. It then builds zone operands that tie the first loop step and the repeater step to
 * those zones, plus interlocks between loop steps and zones. Finally it appends each iteration's
 * own items, then the zones, then the operands. All iterations are handled together, because every
 * iteration's interlocks depend on the loop steps of all the others.
 */
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Helper;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Build.Dissolve;

internal class DissolveInfoRepeater {
    public IReadOnlyList<RepeaterIterationInfo> Iterations { get; }
    /// <summary>
    /// Two entries per iteration, the set zone followed by its inverted partner, in the order of
    /// the iteration list.
    /// </summary>
    internal IReadOnlyList<ZoneDto> SystemZones { get; private init; }
    internal IReadOnlyList<ZoneOperandDto> Operands { get; private init; }
    /// <summary>
    /// Starts empty; Create appends each iteration's items first, then all zones, then all
    /// operands, in that order.
    /// </summary>
    internal DissolveItems DissolveItems { get; private init; } = new();

    private DissolveInfoRepeater(List<RepeaterIterationInfo> iterations, List<ZoneDto> systemZones,
        List<ZoneOperandDto> operands) {
        this.Iterations = iterations;
        this.SystemZones = systemZones;
        this.Operands = operands;
    }


    internal static DissolveInfoRepeater Create(List<RepeaterIterationInfo> iterations,
        SequenceLookup originalSequenceLookup) {
        List<ZoneDto> zones = GetSystemZones(iterations);
        List<ZoneOperandDto> operands = GetOperands(iterations, originalSequenceLookup);

        var info = new DissolveInfoRepeater(iterations, zones, operands);

        foreach (RepeaterIterationInfo iteration in iterations) {
            info.DissolveItems.Add(iteration.DissolveItems);
        }

        info.DissolveItems.AddRange(zones);
        info.DissolveItems.AddRange(operands);

        return info;
    }


    private static List<ZoneOperandDto> GetOperands(List<RepeaterIterationInfo> iterations,
        SequenceLookup originalSequenceLookup) {
        List<ZoneOperandDto> operands = new();

        // Keyed by iteration number so each iteration can reach all the others; ToDictionary
        // throws ArgumentException if two entries share an Iteration value.
        Dictionary<int, RepeaterIterationInfo> syszonesIterationInfo = iterations.ToDictionary(item => item.Iteration);

        foreach (KeyValuePair<int, RepeaterIterationInfo> kvp in syszonesIterationInfo) {
            StepId firstStepId = kvp.Value.FirstStep;
            StepId repeaterStepId = kvp.Value.RepeaterStep.Id;
            ZoneId zoneId = kvp.Value.Zone.Id;
            ZoneId zoneSysId = kvp.Value.ZoneInverted.Id;

            // For each iteration, the first loop step gets an operand on the set zone and the
            // repeater step gets one on the inverted zone; both are built through Operand.Set with
            // the same tag text.
            ZoneOperandDto repeaterStartOperand =
                    Operand.Set(firstStepId, zoneId, "SystemRepeaterDissolved");
            ZoneOperandDto repeaterCancelOperand =
                    Operand.Set(repeaterStepId, zoneSysId, "SystemRepeaterDissolved");

            operands.Add(repeaterStartOperand);
            operands.Add(repeaterCancelOperand);

            operands.AddRange(CreateInterlockOperands(kvp.Value, syszonesIterationInfo));
        }

        return operands;
    }


    private static List<ZoneOperandDto> CreateInterlockOperands(RepeaterIterationInfo iteration,
        Dictionary<int, RepeaterIterationInfo> syszonesIterationInfo) {
        // Get steps ids
        StepId firstStepId = iteration.FirstStep;

        // Get zone ids
        ZoneId zoneId = iteration.Zone.Id;
        ZoneId zoneInvertedId = iteration.ZoneInverted.Id;

        // Create operands
        List<ZoneOperandDto> interlockOperands = new List<ZoneOperandDto>();

        // Loop steps of this iteration, except its first step, get an interlock on this
        // iteration's set zone.
        foreach (StepId loopStepId in iteration.AllLoopSteps) {
            if (loopStepId.Equals(firstStepId)) {
                continue;
            }

            ZoneOperandDto interlock = Operand.Interlock(
                    loopStepId,
                    zoneId,
                    "SystemRepeaterDissolved");
            interlockOperands.Add(interlock);
        }

        // Loop steps of every other iteration, again skipping this iteration's first step, are
        // interlocked on a zone chosen by order: later iterations use this set zone and earlier
        // ones use this inverted zone. For example, with iterations 0, 1 and 2, iteration 1
        // interlocks the steps of 2 on zone 1 and the steps of 0 on inverted zone 1.
        foreach (KeyValuePair<int, RepeaterIterationInfo> kvp in syszonesIterationInfo) {
            int otherIteration = kvp.Key;

            if (otherIteration == iteration.Iteration) {
                continue;
            }

            foreach (StepId loopStepId in kvp.Value.AllLoopSteps) {
                if (loopStepId.Equals(firstStepId)) {
                    continue;
                }

                if (otherIteration > iteration.Iteration) {
                    ZoneOperandDto interlock2 = Operand.Interlock(
                            loopStepId,
                            zoneId,
                            "SystemRepeaterDissolved");
                    interlockOperands.Add(interlock2);
                }

                if (otherIteration < iteration.Iteration) {
                    ZoneOperandDto interlockInverted = Operand.Interlock(
                            loopStepId,
                            zoneInvertedId,
                            "SystemRepeaterDissolved");
                    interlockOperands.Add(interlockInverted);
                }
            }
        }

        return interlockOperands;
    }

    /// <summary>
    /// Returns two zones per iteration, set before inverted; three iterations give six zones.
    /// </summary>
    private static List<ZoneDto> GetSystemZones(List<RepeaterIterationInfo> iterations) {
        List<ZoneDto> list = new();

        foreach (RepeaterIterationInfo iteration in iterations) {
            list.Add(iteration.Zone);
            list.Add(iteration.ZoneInverted);
        }

        return list;
    }
}
