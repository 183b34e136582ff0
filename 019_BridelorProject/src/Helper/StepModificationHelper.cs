/*
 * Rebuilds a sequence's step dictionary from a logic diagram and works out which steps and zones
 * system-zone handling has to touch. CombineDiagramWithExisting is the main path. It keeps or
 * re-creates a step for every diagram step and builds step-to-diagram-node relations. It then
 * clears every jump destination and fills them in again from Jump and then JumpAbsolute
 * connections, matching each connection's source and target nodes through those relations. Merge,
 * GetSystemZoneRelevantSteps and GetExpectedStepSystemZones work on such a dictionary together
 * with a saved StepCollectionDto. The private helpers replace values in the dictionary they
 * receive and return that same dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Helper
{
    public static class StepModificationHelper
    {
        /// <summary>
        /// Builds a default step for every diagram step, ignoring any existing data and passing the
        /// same trailing 0 for each; a repeated StepId in the diagram makes Add throw.
        /// </summary>
        internal static Dictionary<StepId, StepDto> CreateStepsFromDiagram(LogicDiagramDto diagram)
        {
            var steps = new Dictionary<StepId, StepDto>();

            foreach(var s in diagram.Steps)
            {
                var newStep = DefaultStepFactory.CreateDefaultStep(s.StepId, 
                    s.MappedStepId,
                    s.StepType,
                    s.Name,
                    s.HmiDisplayText,
                    0);
                steps.Add(s.StepId, newStep);
            }

            return steps;
        }

        /// <summary>
        /// Only diagram steps reach the result, so existing steps absent from the diagram are
        /// dropped. Example: with diagram steps A (Timer) and B (Decision), and existing steps A as
        /// Timer and B as Jump, A is taken as it is. B keeps its other existing fields but gets the
        /// default name, HMI text and specific info for Decision.
        /// </summary>
        public static StepCombineResult CombineDiagramWithExisting(LogicDiagramDto diagram, Dictionary<StepId, StepDto> existingSteps)
        {
            var diagramSteps = diagram.Steps;
            var lookupSteps = new Dictionary<StepId, StepDto>();

            foreach (var s in diagramSteps)
            {
                // Same id and same step type: the existing step is reused with all its settings,
                // apart from its jump target, which is reset further down.
                if (existingSteps.ContainsKey(s.StepId) && existingSteps[s.StepId].SpecificInfo.StepType == s.StepType)
                {
                    lookupSteps.Add(s.StepId, existingSteps[s.StepId]);
                    continue;
                }

                // Built before the existence check because both remaining branches use it.
                var defStep = CreateDefaultStepFromDiagram(s);

                if (existingSteps.ContainsKey(s.StepId))
                {
                    // it is an existing step, just a new step type
                    var existingStep = existingSteps[s.StepId];
                    // The with-expression copies the existing record and swaps only the
                    // type-dependent parts, so all other fields survive the change of step type.
                    lookupSteps.Add(s.StepId, existingStep with
                    {
                        Name = defStep.Name,
                        HmiDisplayText = defStep.HmiDisplayText,
                        SpecificInfo = defStep.SpecificInfo
                    });
                    continue;
                }

                lookupSteps.Add(s.StepId, defStep);
            }

            var diagramRelations = GetDiagramRelations(diagram);
            // Clearing every jump destination first means a step whose jump connection is gone
            // from the diagram ends with no target instead of its old one.
            lookupSteps = RemoveOldJumpTargets(lookupSteps);

            var jumpConnections = diagram.Connections.Where(con => con.Type == DiagramConnectionType.Jump);
            // Only steps whose type is Jump are given targets in this pass.
            lookupSteps = AddTargetsToJumpSteps(lookupSteps, diagramRelations, jumpConnections);

            var absJumpConnections = diagram.Connections.Where(con => con.Type == DiagramConnectionType.JumpAbsolute);
            // Runs after the Jump pass, so when a step is the source of both kinds of connection,
            // the absolute target is the one kept.
            lookupSteps = AddTargetsToAbsoluteJumpSteps(lookupSteps, diagramRelations, absJumpConnections);

            return new StepCombineResult
            {
                CombinedSteps = lookupSteps,
                DiagramStepRelations = diagramRelations
            };
        }

        /// <summary>
        /// Same default construction as CreateStepsFromDiagram, for one diagram step.
        /// </summary>
        static StepDto CreateDefaultStepFromDiagram(LogicDiagramStepDto diagramStep)
        {
            return DefaultStepFactory.CreateDefaultStep(diagramStep.StepId,
                    diagramStep.MappedStepId,
                    diagramStep.StepType,
                    diagramStep.Name,
                    diagramStep.HmiDisplayText,
                    0);
        }

        /// <summary>
        /// Gives every step a new specific info, built from its existing one, whose JumpDestination
        /// is a StepId made from Guid.Empty.
        /// </summary>
        static Dictionary<StepId, StepDto> RemoveOldJumpTargets(Dictionary<StepId, StepDto> lookupSteps)
        {
            foreach (var step in lookupSteps)
            {
                var specificInfo = step.Value.SpecificInfo;
                var jumpInfo = new StepSpecificInfoDto(specificInfo.StepId, specificInfo.StepType, specificInfo)
                {
                    JumpDestination = new StepId(Guid.Empty)
                };

                var newStepValue = lookupSteps[step.Key] with
                {
                    SpecificInfo = jumpInfo
                };

                lookupSteps[step.Key] = newStepValue;
            }

            return lookupSteps;
        }

        /// <summary>
        /// Creates one relation per diagram step, mapping its StepId to the diagram node Id. The
        /// jump passes use this StepId-keyed map to find a step's node and, in reverse, a node's
        /// step.
        /// </summary>
        static Dictionary<StepId, StepDiagramRelationDto> GetDiagramRelations(LogicDiagramDto diagram)
        {
            var diagramSteps = diagram.Steps;
            var lookupSteps = new Dictionary<StepId, StepDiagramRelationDto>();

            foreach(var diagramStep in diagramSteps)
            {
                var relation = new StepDiagramRelationDto("Relation")
                {
                    StepId = diagramStep.StepId,
                    DiagramStepId = diagramStep.Id
                };

                lookupSteps.Add(diagramStep.StepId, relation);
            }

            return lookupSteps;
        }

        /// <summary>
        /// For each Jump step, finds the connections whose Source is that step's diagram node. It
        /// then scans all relations for the one whose DiagramStepId equals the connection's Target
        /// and records that relation's StepId as the destination. Example: step S sits on node N1,
        /// a connection runs from N1 to N2, and step T's relation points to N2, so S gets
        /// JumpDestination T. Changes are collected first and written back afterwards.
        /// </summary>
        static Dictionary<StepId, StepDto> AddTargetsToJumpSteps(Dictionary<StepId, StepDto> lookupSteps,
            Dictionary<StepId, StepDiagramRelationDto> diagramRelations, 
            IEnumerable<LogicDiagramConnectionDto> jumpConnections)
        {
            var jumpInfos = new Dictionary<StepId, StepSpecificInfoDto>();

            foreach (var step in lookupSteps)
            {
                var specificInfo = step.Value.SpecificInfo;
                
                if (specificInfo.StepType == StepType.Jump)
                {
                    foreach (var connection in jumpConnections)
                    {
                        // The relation is looked up by the specific-info StepId, so a step without
                        // a relation under that id throws KeyNotFoundException.
                        if (diagramRelations[specificInfo.StepId].DiagramStepId.Equals(connection.Source))
                        {
                            foreach (var d in diagramRelations)
                            {
                                // If no relation matches the target node, the step keeps the
                                // cleared destination set by RemoveOldJumpTargets.
                                if (d.Value.DiagramStepId == connection.Target)
                                {
                                    var info = new StepSpecificInfoDto(specificInfo.StepId, specificInfo.StepType, specificInfo)
                                    {
                                        JumpDestination = d.Value.StepId
                                    };
                                    // Add allows only one recorded target per step; a second match
                                    // for the same step throws ArgumentException.
                                    jumpInfos.Add(specificInfo.StepId, info);
                                }
                            }
                        }
                    }
                }
            }

            // Writing back only after the scan means lookupSteps is not changed while it is being
            // enumerated.
            foreach (var info in jumpInfos)
            {
                var newStepValue = lookupSteps[info.Key] with
                {
                    SpecificInfo = info.Value
                };

                lookupSteps[info.Key] = newStepValue;
            }

            return lookupSteps;
        }

        /// <summary>
        /// Uses the same matching as AddTargetsToJumpSteps, but over JumpAbsolute connections and
        /// with no step-type filter, so any step that is the source of such a connection gets a
        /// destination.
        /// </summary>
        static Dictionary<StepId, StepDto> AddTargetsToAbsoluteJumpSteps(Dictionary<StepId, StepDto> lookupSteps,
            Dictionary<StepId, StepDiagramRelationDto> diagramRelations,
            IEnumerable<LogicDiagramConnectionDto> absJumpConnections)
        {
            var jumpInfos = new Dictionary<StepId, StepSpecificInfoDto>();

            foreach (var step in lookupSteps)
            {
                var specificInfo = step.Value.SpecificInfo;

                foreach (var connection in absJumpConnections)
                {
                    if (diagramRelations[specificInfo.StepId].DiagramStepId.Equals(connection.Source))
                    {
                        foreach (var d in diagramRelations)
                        {
                            if (d.Value.DiagramStepId == connection.Target)
                            {
                                var info = new StepSpecificInfoDto(specificInfo.StepId, specificInfo.StepType, specificInfo)
                                {
                                    JumpDestination = d.Value.StepId
                                };
                                jumpInfos.Add(specificInfo.StepId, info);
                            }
                        }
                    }
                }
            }

            foreach (var info in jumpInfos)
            {
                var newStepValue = lookupSteps[info.Key] with
                {
                    SpecificInfo = info.Value
                };

                lookupSteps[info.Key] = newStepValue;
            }

            return lookupSteps;
        }

        /// <summary>
        /// Builds a new dictionary holding the union of both sources, in which entries from steps
        /// win. Example: steps {A'} and collection {A, B} give {A', B}, with A' kept and the saved
        /// A skipped.
        /// </summary>
        public static Dictionary<StepId, StepDto> Merge(StepCollectionDto collection, Dictionary<StepId, StepDto> steps)
        {
            var result = new Dictionary<StepId, StepDto>();

            foreach(var s in steps)
            {
                if(!result.ContainsKey(s.Key))
                {
                    result.Add(s.Key, s.Value);
                }
            }

            foreach(var s in collection.Steps)
            {
                if(!result.ContainsKey(s.Id))
                {
                    result.Add(s.Id, s);
                }
            }

            return result;
        }

        /// <summary>
        /// Looks only at system-zone-relevant step types. A saved step also found in currentSteps
        /// counts as changed, a saved step not found counts as new, and any relevant current step
        /// is changed as well, so a step is never both new and changed by this method.
        /// </summary>
        public static (HashSet<StepId> newStepIds, HashSet<StepId> changedStepIds) GetSystemZoneRelevantSteps(StepCollectionDto currentSavedStepCollection,
            Dictionary<StepId, StepDto> currentSteps)
        {
            var newStepIds = new HashSet<StepId>();
            var changedStepIds = new HashSet<StepId>();
            
            var lookup = currentSteps;
            
            foreach (var step in currentSavedStepCollection.Steps)
            {
                var spec = step.SpecificInfo;
                
                if (SystemZoneInfo.IsStepTypeRelevantForSystemZone(spec.StepType))
                {
                    if (lookup.ContainsKey(spec.StepId))
                    {
                        changedStepIds.Add(spec.StepId);
                    }
                    else
                    {
                        newStepIds.Add(spec.StepId);
                    }
                }
            }

            // Example: saved steps A (Timer) and B (Decision), current steps A and C (Timer). The
            // first loop gives changed {A} and new {B}, and this loop adds C, for new {B} and
            // changed {A, C}.
            foreach(var step in lookup)
            {
                var spec = step.Value.SpecificInfo;

                if(SystemZoneInfo.IsStepTypeRelevantForSystemZone(spec.StepType) && !changedStepIds.Contains(spec.StepId))
                {
                    changedStepIds.Add(spec.StepId);
                }
            }

            return (newStepIds, changedStepIds);
        }

        /// <summary>
        /// Returns the zones of a step found in allStepCombis, and an empty list for an unknown id.
        /// </summary>
        public static List<ZoneId> GetExpectedStepSystemZones(StepId item, Dictionary<StepId, StepDto> allStepCombis)
        {
            var systemZoneIds = new List<ZoneId>();
            
            if(allStepCombis.ContainsKey(item))
            {
                return GetZones(allStepCombis[item].SpecificInfo);
            }
            return systemZoneIds;
        }

        /// <summary>
        /// Maps the same six step types that SystemZoneInfo.IsStepTypeRelevantForSystemZone
        /// accepts; any other type yields an empty list.
        /// </summary>
        static List<ZoneId> GetZones(StepSpecificInfoDto specific)
        {
            if (specific.StepType == StepType.Timer)
            {
                return new List<ZoneId> { specific.TimerZone };
            }
            
            if (specific.StepType == StepType.Decision)
            {
                // Decision steps yield five zones in this fixed order, taken as stored without
                // filtering.
                return new List<ZoneId> {
                    specific.ZoneDecisionPath1,
                    specific.ZoneDecisionPath1Inv ,
                    specific.ZoneDecisionPath2 ,
                    specific.ZoneDecisionPath2Inv ,
                    specific.ZoneDecisionXor
                };
            }

            if (specific.StepType == StepType.CrossSequenceSenderGetter)
                return new List<ZoneId> { specific.ZoneCrossSequenceSenderGetter };

            if (specific.StepType == StepType.CrossSequenceSenderSetter)
                return new List<ZoneId> { specific.ZoneCrossSequenceSenderSetter };

            if (specific.StepType == StepType.CrossSequenceReceiverGetter)
                return new List<ZoneId> { specific.ZoneCrossSequenceReceiverGetter };

            if (specific.StepType == StepType.CrossSequenceReceiverSetter)
                return new List<ZoneId> { specific.ZoneCrossSequenceReceiverSetter };
            
            return new List<ZoneId>();
        }
    }
}
