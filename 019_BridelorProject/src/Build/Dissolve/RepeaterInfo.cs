/*
 * Resolves a repeater found by the parser against the original sequence. It finds the repeater and
 * target steps through their diagram steps, the connection ending at the repeater diagram step and
 * a Loop connection. It also reads the iteration count, the loop steps as both step ids and
 * diagram step ids, and an optional Cancel operand on the repeater step. Everything is computed
 * once in the constructor and exposed read-only. Lookups that find nothing throw
 * InvalidOperationException, so construction fails for incomplete diagrams.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsavex.Shared.Types.Maybe;
using Bridelor.Project.Helper;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Build.Parser;

namespace Bridelor.Project.Build.Dissolve;

internal class RepeaterInfo {
    public Maybe<ZoneOperandDto> RepeaterCancelOperand { get; }
    internal LogicDiagramStepId RepeaterDiagramStepId { get; }
    internal LogicDiagramStepId RepeaterTargetDiagramStepId { get; }
    public StepDto RepeaterStep { get; }
    public StepDto RepeaterTargetStep { get; }
    public LogicDiagramConnectionDto RepeaterConnection { get; }
    public LogicDiagramConnectionDto TargetConnection { get; }
    public SequenceLookup OriginalSequence { get; }
    public int LoopIterations { get; }
    public int LastIndexLoopIterations { get; }
    public List<StepId> LoopStepIds { get; }
    public List<LogicDiagramStepId> DiagramLoopSteps { get; }

    /// <summary>
    /// Requires a valid parser result: the two nullable ids are read with .Value, which throws
    /// InvalidOperationException when null, as it is for NotValid results. RepeaterStep is assigned
    /// before LoopIterations and the cancel operand, because both read it.
    /// </summary>
    public RepeaterInfo(LogicDiagramStepRepeaterParserInfo repeaterInfo, SequenceLookup originalSequenceLookup) {
        this.RepeaterTargetDiagramStepId = repeaterInfo.RepeaterTargetDiagramStepId.Value;
        this.RepeaterDiagramStepId = repeaterInfo.RepeaterDiagramStepId.Value;
        this.RepeaterStep = GetRepeaterStep(repeaterInfo, originalSequenceLookup);
        this.RepeaterTargetStep = GetRepeaterTargetStep(repeaterInfo, originalSequenceLookup);
        this.RepeaterConnection = FindRepeaterConnection(this.RepeaterDiagramStepId, originalSequenceLookup);
        this.TargetConnection = FindRepeaterTargetConnection(this.RepeaterDiagramStepId, originalSequenceLookup);
        this.LoopIterations = this.RepeaterStep.SpecificInfo.LoopingIterations;
        // Zero-based index of the last iteration; 3 iterations give 2, and 0 iterations give -1.
        this.LastIndexLoopIterations = this.LoopIterations - 1;
        this.LoopStepIds = GetLoopSteps(repeaterInfo.LoopSteps.Value, originalSequenceLookup);
        this.DiagramLoopSteps = repeaterInfo.LoopSteps.Value.ToList();
        this.OriginalSequence = originalSequenceLookup;
        this.RepeaterCancelOperand = GetCancelOperand(this.RepeaterStep, originalSequenceLookup);
    }

    /// <summary>
    /// Returns the first operand on the repeater step whose value is Cancel (14), otherwise
    /// Nothing; an operand with CancelInv does not count.
    /// </summary>
    private Maybe<ZoneOperandDto> GetCancelOperand(StepDto repeaterStep, SequenceLookup originalSequenceLookup) {
        Maybe<ZoneOperandDto> cancelOperand = Maybe.Nothing<ZoneOperandDto>();
        foreach (ZoneOperandDto operand in originalSequenceLookup.GetOperands(repeaterStep.Id)) {
            if (operand.OperandValue == Model.OperandValues.Cancel) {
                return Maybe.From<ZoneOperandDto>(operand);
            }
        }

        return cancelOperand;
    }

    /// <summary>
    /// Two-step lookup: diagram step id to diagram step, then its StepId to the step itself.
    /// </summary>
    private static StepDto GetRepeaterStep(LogicDiagramStepRepeaterParserInfo repeaterInfo, SequenceLookup originalSequenceLookup) {
        LogicDiagramStepId repeaterDiagramStepId = repeaterInfo.RepeaterDiagramStepId.Value;
        LogicDiagramStepDto diagramStep = originalSequenceLookup.GetDiagramStep(repeaterDiagramStepId);

        return originalSequenceLookup.GetStep(diagramStep.StepId);
    }

    private static StepDto GetRepeaterTargetStep(LogicDiagramStepRepeaterParserInfo repeaterInfo, SequenceLookup originalSequenceLookup) {
        LogicDiagramStepId repeaterDiagramStepId = repeaterInfo.RepeaterTargetDiagramStepId.Value;
        LogicDiagramStepDto diagramStep = originalSequenceLookup.GetDiagramStep(repeaterDiagramStepId);

        return originalSequenceLookup.GetStep(diagramStep.StepId);
    }

    /// <summary>
    /// Returns the first connection whose Target is the given diagram step; if several match, the
    /// rest are ignored.
    /// </summary>
    private static LogicDiagramConnectionDto FindRepeaterConnection(LogicDiagramStepId repeaterStepId, SequenceLookup originalSequenceLookup) {
        foreach (LogicDiagramConnectionDto item in originalSequenceLookup.GetDiagramConnections()) {
            if (item.Target.Equals(repeaterStepId)) {
                return item;
            }
        }

        throw new InvalidOperationException("Connection for repeater must exist");
    }

    /// <summary>
    /// Takes the first connection that both starts at the given diagram step and has type Loop;
    /// other connections from that step are passed over.
    /// </summary>
    private static LogicDiagramConnectionDto FindRepeaterTargetConnection(LogicDiagramStepId repeaterTargetStepId, SequenceLookup originalSequenceLookup) {
        foreach (LogicDiagramConnectionDto item in originalSequenceLookup.GetDiagramConnections()) {
            if (item.Source.Equals(repeaterTargetStepId)) {
                if (item.Type.Equals(Model.Types.DiagramConnectionType.Loop)) {
                    return item;
                }
            }
        }

        throw new InvalidOperationException("Connection for repeater target must exist");
    }

    /// <summary>
    /// Keeps the enumeration order of the input set, producing one step id per diagram step.
    /// </summary>
    private static List<StepId> GetLoopSteps(IEnumerable<LogicDiagramStepId> loopDiagramSteps, SequenceLookup originalSequenceLookup) {
        List<StepId> loopSteps = new List<StepId>();
        foreach (LogicDiagramStepId item in loopDiagramSteps) {
            StepId stepId = originalSequenceLookup.GetDiagramStep(item).StepId;
            loopSteps.Add(stepId);
        }

        return loopSteps;
    }
}
