/*
 * Indexes one sequence's steps, zone operands and logic-diagram steps by id once at construction,
 * so later queries are dictionary reads; diagram connections are instead read from the sequence on
 * each call.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;

namespace Bridelor.Project.Helper
{
    internal class SequenceLookup
    {
        private readonly ProjectItemCollectionSequence _sequence;
        /// <summary>
        /// Each step id pairs the step with its diagram relation, so GetStep and GetStepRelation
        /// share one lookup.
        /// </summary>
        internal Dictionary<StepId, (StepDto stepDto, StepDiagramRelationDto stepRelation)> _stepLookup;
        internal Dictionary<StepId, List<ZoneOperandDto>> _operandsLookup;
        internal Dictionary<LogicDiagramStepId, LogicDiagramStepDto> _diagramSteps;

        public SequenceLookup(ProjectItemCollectionSequence sequence)
        {
            _sequence = sequence;

            _stepLookup = StepConverter.ToLookup(sequence.StepCollection);
            _operandsLookup = StepConverter.ToLookup(sequence.ZoneOperandCollection);
            // The cast picks the ToLookup overload that takes logic-diagram steps.
            _diagramSteps = StepConverter.ToLookup((IEnumerable<LogicDiagramStepDto>)sequence.LogicDiagram.Steps);
        }

        /// <summary>
        /// An unknown step id throws KeyNotFoundException, here and in GetStepRelation.
        /// </summary>
        internal StepDto GetStep(StepId stepId)
        {
            return _stepLookup[stepId].stepDto;
        }

        internal StepDiagramRelationDto GetStepRelation(StepId stepId)
        {
            return _stepLookup[stepId].stepRelation;
        }

        internal bool HasOperands(StepId stepId)
        {
            return _operandsLookup.ContainsKey(stepId);
        }
        
        internal List<ZoneOperandDto> GetOperands(StepId stepId)
        {
            // A missing id yields a fresh empty list, so writes to it are lost; a present id
            // returns the stored list itself, shared with the lookup.
            if (!HasOperands(stepId)) return new List<ZoneOperandDto>();
            
            return _operandsLookup[stepId];
        }

        internal LogicDiagramStepDto GetDiagramStep(LogicDiagramStepId diagramStepId)
        {
            return _diagramSteps[diagramStepId];
        }
        
        internal IEnumerable<LogicDiagramConnectionDto> GetDiagramConnections()
        {
            return _sequence.LogicDiagram.Connections;
        }
    }
}
