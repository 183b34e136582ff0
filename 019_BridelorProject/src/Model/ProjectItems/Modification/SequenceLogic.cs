/*
 * Pairs a logic diagram DTO with its step collection DTO in two settable properties.
 */
using Bridelor.Project.Model.Dto;

namespace Bridelor.Project.Model.ProjectItems.Modification;

internal class SequenceLogic
{
    internal LogicDiagramDto Diagram
    {
        get;
        set;
    }

    internal StepCollectionDto Steps
    {
        get;
        set;
    }
}
