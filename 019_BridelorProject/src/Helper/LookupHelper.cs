/*
 * Turns project DTO collections into dictionaries keyed by step identifier, diagram-step
 * identifier or step name. Each converter makes a single pass and builds a new dictionary without
 * changing its input. StepCombineResult carries the pair of step and relation dictionaries that
 * StepModificationHelper.CombineDiagramWithExisting returns.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace Bridelor.Project.Helper
{
    public class StepCombineResult
    {
        public Dictionary<StepId,StepDto> CombinedSteps { get; internal init; }
        public Dictionary<StepId, StepDiagramRelationDto> DiagramStepRelations { get; internal init; }

        /// <summary>
        /// Both dictionaries start empty; an object initializer, as used by
        /// CombineDiagramWithExisting, replaces them with prebuilt ones.
        /// </summary>
        public StepCombineResult()
        {
            CombinedSteps = new Dictionary<StepId, StepDto>();
            DiagramStepRelations = new Dictionary<StepId, StepDiagramRelationDto>();
        }
    }

    internal static class StepConverter
    {
        /// <summary>
        /// Steps are indexed first and each relation is then looked up in that index. A relation
        /// whose StepId has no step throws KeyNotFoundException, a duplicate id makes Add throw,
        /// and steps without a relation are left out.
        /// </summary>
        internal static Dictionary<StepId, (StepDto s, StepDiagramRelationDto r)> ToLookup(StepCollectionDto dto)
        {
            var lookup = new Dictionary<StepId, (StepDto s, StepDiagramRelationDto r)>();
            var stepsLookup = new Dictionary<StepId, StepDto>();

            foreach(var s in dto.Steps)
            {
                stepsLookup.Add(s.Id, s);
            }

            foreach(var sr in dto.DiagramRelations)
            {
                lookup.Add(sr.StepId, (stepsLookup[sr.StepId], sr));
            }

            return lookup;
        }

        /// <summary>
        /// Groups operands by StepId, keeping their input order within each list; a step with no
        /// operand gets no entry.
        /// </summary>
        internal static Dictionary<StepId,List<ZoneOperandDto>> ToLookup(ZoneOperandCollectionDto zoneOperandCollection)
        {
            var lookup = new Dictionary<StepId, List<ZoneOperandDto>>();
            
            foreach(var zo in zoneOperandCollection.Operands)
            {
                if (!lookup.ContainsKey(zo.StepId))
                {
                    lookup.Add(zo.StepId, new List<ZoneOperandDto> { zo });
                }
                else
                {
                    lookup[zo.StepId].Add(zo);
                }
            }

            return lookup;
        }

        internal static Dictionary<LogicDiagramStepId, LogicDiagramStepDto> ToLookup(IEnumerable<LogicDiagramStepDto> steps)
        {
            var lookup = new Dictionary<LogicDiagramStepId, LogicDiagramStepDto>();

            foreach (var s in steps)
            {
                lookup.Add(s.Id, s);
            }

            return lookup;
        }

        /// <summary>
        /// Keyed by step name, so two steps sharing a name make Add throw.
        /// </summary>
        internal static Dictionary<string, LogicDiagramStepDto> ToNameLookup(IEnumerable<LogicDiagramStepDto> steps)
        {
            var lookup = new Dictionary<string, LogicDiagramStepDto>();

            foreach (var s in steps)
            {
                lookup.Add(s.Name, s);
            }

            return lookup;
        }
    }
}
