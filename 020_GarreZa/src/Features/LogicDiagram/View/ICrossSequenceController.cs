/*
 * UI-controller contract that offers selectable steps from other sequences and resolves the
 * selection for a given cross-sequence step.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Calsavex.AppFactory;
using Bridelor.Project.Model.Ids;
using GarreZa.Property.Model;

namespace GarreZa.Features.LogicDiagram.View;

/// <summary>
/// Provides method to get references to other sequences.
/// </summary>
internal interface ICrossSequenceController : IUIController
{
    internal List<SelectionValue<StepId>> GetItemSelections(StepId targetStep);

    /// <summary>
    /// Unlike the other overload, this one also takes a step collection named filterOut and returns
    /// a Task.
    /// </summary>
    internal Task<List<SelectionValue<StepId>>> GetItemSelections(StepId targetStep, StepCollectionId filterOut);

    internal SelectionValue<StepId> GetSelectedItem(StepId crossSequenceId);
}
