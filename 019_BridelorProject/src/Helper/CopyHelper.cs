/*
 * Copies step-related records with non-destructive `with` expressions, giving each copy fresh
 * Guid-based ids and redirected references while the source records stay unchanged. The tuple
 * overload creates the new StepId itself, so operand copies for that step need the returned step's
 * Id passed to the list overload.
 */
using System;
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Helper;

internal static class CopyHelper
{
    internal static List<ZoneOperandDto> Copy(List<ZoneOperandDto> operandsForStep, StepId newStepId)
    {
        List<ZoneOperandDto> copiesForStep = new List<ZoneOperandDto>();

        foreach (var operandForStep in operandsForStep)
        {
            // Every field except Id and StepId carries over as is, so each copy gets its own
            // operand id but points to the new step.
            var operandCopy = operandForStep with { Id = new ZoneOperandId(Guid.NewGuid()), StepId = newStepId };
            copiesForStep.Add(operandCopy);
        }

        return copiesForStep;
    }

    internal static (StepDto step, StepDiagramRelationDto stepMap) Copy((StepDto step, StepDiagramRelationDto stepMap) stepTemplate, LogicDiagramStepId newDiagramStepId, string namePostfix)
    {
        StepId newStepId = new StepId(Guid.NewGuid());

        // The "with" makes a separate record, so the new Id and Name leave the template step
        // unchanged. The postfix is always appended, even when empty: "Fill" with "" becomes "Fill_".
        StepDto newStep = stepTemplate.step with { Id = newStepId, Name = $"{stepTemplate.step.Name}_{namePostfix}" };

        var newStepMap = stepTemplate.stepMap with { StepId = newStepId, DiagramStepId = newDiagramStepId };

        return (newStep, newStepMap);
    }

    internal static LogicDiagramConnectionDto Copy(LogicDiagramConnectionDto connection, LogicDiagramStepId newSource, LogicDiagramStepId newTarget, string namePostfix)
    {
        string name = connection.Name;

        // Unlike the step copies, a null or empty postfix leaves the name as it is: "Link" with ""
        // stays "Link", and with "2" becomes "Link_2".
        if (string.IsNullOrEmpty(namePostfix) == false)
        {
            name = $"{connection.Name}_{namePostfix}";
        }

        var newConnection = connection with
        {
            Name = name,
            Id = new LogicDiagramConnectionId(Guid.NewGuid()),
            Target = newTarget,
            Source = newSource
        };

        return newConnection;
    }

    /// <summary>
    /// The postfix is appended unconditionally here: "Start" with "" becomes "Start_".
    /// </summary>
    internal static LogicDiagramStepDto Copy(LogicDiagramStepDto oldDiagramStep, LogicDiagramStepId newDiagramStepId, StepId newStepId, string namePostfix)
    {
        var newDiagramStep = oldDiagramStep with
        {
            Id = newDiagramStepId,
            StepId = newStepId,
            Name = $"{oldDiagramStep.Name}_{namePostfix}"
        };

        return newDiagramStep;
    }
}
