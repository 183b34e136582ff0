/*
 * Collects the pieces produced while dissolving repeaters: steps, zones, step-diagram relations,
 * operands, diagram steps and diagram connections. It also holds a map from iteration number to
 * original-to-dissolved diagram step ids. Items are appended through typed Add and AddRange
 * overloads. Add(DissolveItems) and Merge append another container's contents, and the map is
 * merged entry by entry through Add(int, ...). A repeated original id within one iteration
 * therefore raises an exception.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Build.Dissolve;

internal class DissolveItems {
    internal List<StepDto> Steps { get; init; }
    internal List<ZoneDto> Zones { get; init; }
    internal List<StepDiagramRelationDto> DiagramRelations { get; init; }
    internal List<ZoneOperandDto> Operands { get; init; }
    public List<LogicDiagramStepDto> DiagramSteps { get; set; }
    public List<LogicDiagramConnectionDto> DiagramConnections { get; set; }

    /// <summary>
    /// Outer key is the iteration number; the inner map sends an original diagram step id to the id
    /// of its dissolved copy in that iteration.
    /// </summary>
    public Dictionary<int, Dictionary<LogicDiagramStepId, LogicDiagramStepId>>
            RelationsOriginalToDissolvedPerIteration { get; private set; }

    /// <summary>
    /// Every collection starts empty and non-null; object initializers, as in Merge, replace these
    /// values after the constructor runs.
    /// </summary>
    public DissolveItems() {
        Steps = new List<StepDto>();
        Zones = new List<ZoneDto>();
        DiagramRelations = new List<StepDiagramRelationDto>();
        Operands = new List<ZoneOperandDto>();
        DiagramSteps = new List<LogicDiagramStepDto>();
        DiagramConnections = new List<LogicDiagramConnectionDto>();
        RelationsOriginalToDissolvedPerIteration = new Dictionary<int, Dictionary<LogicDiagramStepId, LogicDiagramStepId>>();
    }

    /// <summary>
    /// The new wrapper takes this instance's list and map references, not copies, so the AddRange
    /// calls below also grow this instance. Afterwards both objects see the same combined data,
    /// while otherItems is left as it was.
    /// </summary>
    public DissolveItems Merge(DissolveItems otherItems) {
        var finalItems = new DissolveItems() {
            Steps = this.Steps,
            Zones = this.Zones,
            DiagramRelations = this.DiagramRelations,
            Operands = this.Operands,
            DiagramSteps = this.DiagramSteps,
            DiagramConnections = this.DiagramConnections,
            RelationsOriginalToDissolvedPerIteration = this.RelationsOriginalToDissolvedPerIteration,
        };

        finalItems.Steps.AddRange(otherItems.Steps);
        finalItems.Zones.AddRange(otherItems.Zones);
        finalItems.DiagramRelations.AddRange(otherItems.DiagramRelations);
        finalItems.Operands.AddRange(otherItems.Operands);
        finalItems.DiagramSteps.AddRange(otherItems.DiagramSteps);
        finalItems.DiagramConnections.AddRange(otherItems.DiagramConnections);

        finalItems.AddRange(otherItems.RelationsOriginalToDissolvedPerIteration);

        return finalItems;
    }

    public void Add(StepDto item) {
        this.Steps.Add(item);
    }

    public void Add(ZoneDto item) {
        this.Zones.Add(item);
    }

    public void Add(StepDiagramRelationDto item) {
        this.DiagramRelations.Add(item);
    }

    public void Add(ZoneOperandDto item) {
        this.Operands.Add(item);
    }

    public void Add(LogicDiagramStepDto item) {
        this.DiagramSteps.Add(item);
    }

    public void Add(LogicDiagramConnectionDto item) {
        this.DiagramConnections.Add(item);
    }

    /// <summary>
    /// Creates the inner map for a new iteration on demand; Dictionary.Add throws ArgumentException
    /// if itemOriginal is already mapped for that iteration.
    /// </summary>
    public void Add(int iteration, LogicDiagramStepId itemOriginal, LogicDiagramStepId itemDissolved) {
        if (!this.RelationsOriginalToDissolvedPerIteration.ContainsKey(iteration)) {
            this.RelationsOriginalToDissolvedPerIteration.Add(iteration, new Dictionary<LogicDiagramStepId, LogicDiagramStepId>());
        }

        this.RelationsOriginalToDissolvedPerIteration[iteration].Add(itemOriginal, itemDissolved);
    }

    /// <summary>
    /// Appends in place, whereas Merge also returns a wrapper; the relation map goes through
    /// AddRange, so its entries are added one by one.
    /// </summary>
    public void Add(DissolveItems otherItems) {
        this.Steps.AddRange(otherItems.Steps);
        this.Zones.AddRange(otherItems.Zones);
        this.DiagramRelations.AddRange(otherItems.DiagramRelations);
        this.Operands.AddRange(otherItems.Operands);
        this.DiagramSteps.AddRange(otherItems.DiagramSteps);
        this.DiagramConnections.AddRange(otherItems.DiagramConnections);

        this.AddRange(otherItems.RelationsOriginalToDissolvedPerIteration);
    }

    public void AddRange(List<StepDto> item) {
        this.Steps.AddRange(item);
    }

    public void AddRange(List<ZoneDto> item) {
        this.Zones.AddRange(item);
    }

    public void AddRange(List<StepDiagramRelationDto> item) {
        this.DiagramRelations.AddRange(item);
    }

    public void AddRange(List<ZoneOperandDto> item) {
        this.Operands.AddRange(item);
    }

    public void AddRange(List<LogicDiagramStepDto> item) {
        this.DiagramSteps.AddRange(item);
    }

    public void AddRange(List<LogicDiagramConnectionDto> item) {
        this.DiagramConnections.AddRange(item);
    }

    /// <summary>
    /// If a duplicate key throws, the entries added before it remain in this instance.
    /// </summary>
    public void AddRange(Dictionary<int, Dictionary<LogicDiagramStepId, LogicDiagramStepId>> items) {
        foreach (KeyValuePair<int, Dictionary<LogicDiagramStepId, LogicDiagramStepId>> kvp in items) {
            foreach (KeyValuePair<LogicDiagramStepId, LogicDiagramStepId> item in kvp.Value) {
                this.Add(kvp.Key, item.Key, item.Value);
            }
        }
    }
}
