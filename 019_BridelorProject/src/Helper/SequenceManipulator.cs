/*
 * Rewrites a sequence so that each repeater (loop) in its logic diagram is unrolled into explicit
 * copies of its loop steps, one chain per iteration, and returns the rewritten sequence together
 * with the result built for each repeater. SequenceManipulator holds the sequence to rewrite;
 * Dissolve orders the parsed repeaters, GetDissolveStepParts builds one DissolveRepeaterResult per
 * repeater from a lookup over the unmodified sequence, and Dissolve then merges each result into
 * copied lists of steps, diagram steps, connections, relations, operands and zones.
 * CreateDissolvedPart keeps the original loop steps as the first iteration and chains later
 * iterations through copies, optionally through an abort jump step when the repeater has a cancel
 * operand. UpdateStepTargets runs last so jump steps point at the step behind each jump
 * connection's target.
 */
using Bridelor.Project.Build.Dissolve;
using Bridelor.Project.Build.Parser;
using Bridelor.Project.Model;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.ProjectItems;
using Bridelor.Project.Model.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Bridelor.Project.Helper
{
    /// <summary>
    /// Holds one source sequence; Dissolve builds and returns a new sequence through
    /// with-expressions instead of changing the stored one.
    /// </summary>
    internal class SequenceManipulator
    {
        /// <summary>
        /// The sequence being dissolved; it is read, not replaced, by Dissolve.
        /// </summary>
        private ProjectItemCollectionSequence _oldSequence;

        public SequenceManipulator(ProjectItemCollectionSequence oldSequence)
        {
            _oldSequence = oldSequence;
        }

        /// <summary>
        /// Returns the rewritten sequence and the per-repeater results keyed by the repeater's
        /// diagram step id. Every repeater is replaced in place by a plain step of system type
        /// DissolvedRepeater that keeps the repeater's step id and diagram step id, so connections
        /// and relations that refer to those ids stay valid.
        /// </summary>
        internal (ProjectItemCollectionSequence, Dictionary<LogicDiagramStepId, DissolveRepeaterResult>) Dissolve(LogicDiagramGeneralParseInfo parsed, LogicDiagramGraphParseInfo parsedGraph)
        {
            //Main items
            const SystemStepType dissolvedStepType = SystemStepType.DissolvedRepeater;
            // Each collection is copied into a new list so removals and additions below leave the
            // old sequence's lists untouched; the comments list is copied and passed through
            // unchanged.
            List<LogicDiagramStepDto>? ldSteps = new List<LogicDiagramStepDto>(_oldSequence.LogicDiagram.Steps);
            List<LogicDiagramConnectionDto> ldConnections = new List<LogicDiagramConnectionDto>(_oldSequence.LogicDiagram.Connections);
            List<LogicDiagramCommentDto> ldComments = new List<LogicDiagramCommentDto>(_oldSequence.LogicDiagram.Comments);
            List<ZoneDto> zones = new List<ZoneDto>(_oldSequence.ZoneCollection.Zones);
            List<ZoneOperandDto> operands = new List<ZoneOperandDto>(_oldSequence.ZoneOperandCollection.Operands);
            List<StepDto> steps = new List<StepDto>(_oldSequence.StepCollection.Steps);
            List<StepDiagramRelationDto> relations = new List<StepDiagramRelationDto>(_oldSequence.StepCollection.DiagramRelations);

            //Prepare
            //Unfortunately dissolve algorithm has some errors. If top repeaters will be dissolved first the end result has issues.
            //Dissolve from deepest first and ignore the other ones solves this issues.
            var repeaterParseInfoDissolveOrder = PrepareIncorrectDissolveOrder(parsedGraph.RepeaterParseInfoPerBranch);
            //Get parts
            var dissolvedParts = GetDissolveStepParts(repeaterParseInfoDissolveOrder, _oldSequence);
            //Use parts
            foreach (var dissolvedStepPart in dissolvedParts)
            {
                // Example: a repeater step named "Fill" with LoopIterations 3 gets the name
                // "Fill_Iteration3" and the display text of the repeater plus "Iteration3",
                // without an underscore.
                var dissolvedStepPartValue = dissolvedStepPart.Value;
                string iterationName = CreateIterationPostfix(dissolvedStepPartValue.RepeaterInfo.LoopIterations);
                string stepName = $"{dissolvedStepPartValue.RepeaterInfo.RepeaterStep.Name}_{iterationName}";

                //StepExchange
                var repeaterStepId = dissolvedStepPart.Value.RepeaterStepId;
                // replacement step repeater
                steps.RemoveAll(step => step.Id.Equals(repeaterStepId));
                // The replacement reuses repeaterStepId, so removing and re-adding keeps exactly
                // one step with that id; ToDictionary in UpdateStepTargets throws if ids are
                // duplicated.
                steps.Add(new StepDto(stepName)
                {
                    Id = repeaterStepId,
                    HmiDisplayText = dissolvedStepPartValue.RepeaterInfo.RepeaterStep.HmiDisplayText + iterationName,
                    SpecificInfo = new StepSpecificInfoDto( repeaterStepId, StepType.Step)
                    {
                        SystemStepType = dissolvedStepType
                    }
                });
                // The unrolled copies are appended after the replacement step; their relations
                // come along so each copied step stays linked to its diagram step.
                steps.AddRange(dissolvedStepPartValue.DissolveItems.Steps);
                relations.AddRange(dissolvedStepPartValue.DissolveItems.DiagramRelations);

                // The diagram side mirrors the step side: same removal and re-adding by id, now
                // pointing at the replacement step through StepId.
                var repeaterDiagramStepId = dissolvedStepPart.Value.RepeaterDiagramStepId;
                // replacement diagram repeater
                ldSteps.RemoveAll(step => step.Id.Equals(repeaterDiagramStepId));
                ldSteps.Add(new LogicDiagramStepDto(stepName)
                {
                    Id = repeaterDiagramStepId,
                    StepId = repeaterStepId,
                    StepType = StepType.Step,
                });
                // The connection named by RepeaterConnectionToRemove is dropped before the
                // unrolled connections are added, so the new chain takes its place.
                ldConnections.RemoveAll(c => c.Id.Equals(dissolvedStepPartValue.RepeaterConnectionToRemove));
                ldSteps.AddRange(dissolvedStepPartValue.DissolveItems.DiagramSteps);
                ldConnections.AddRange(dissolvedStepPartValue.DissolveItems.DiagramConnections);

                // A second connection, LoopConnectionToRemove, is removed after the additions;
                // RemoveAll only matches by id, so a missing id removes nothing.
                ldConnections.RemoveAll(c => c.Id.Equals(dissolvedStepPartValue.LoopConnectionToRemove));

                operands.AddRange(dissolvedStepPartValue.DissolveItems.Operands);
                zones.AddRange(dissolvedStepPartValue.DissolveItems.Zones);
            }
            // Runs after all repeaters are merged, because jump connections added by any part may
            // start at a step created by another part.
            var correctedSteps = UpdateStepTargets(ldSteps, ldConnections, steps);

            // The result is a copy of the old sequence with only the four collections swapped, so
            // all other properties of the sequence are carried over.
            return (_oldSequence with
            {
                StepCollection = _oldSequence.StepCollection with
                {
                    Steps = correctedSteps,
                    DiagramRelations = relations,
                },
                LogicDiagram = _oldSequence.LogicDiagram with
                {
                    Steps = ldSteps,
                    Connections = ldConnections,
                    Comments = ldComments,
                },
                ZoneCollection = _oldSequence.ZoneCollection with
                {
                    Zones = zones
                },
                ZoneOperandCollection = _oldSequence.ZoneOperandCollection with
                {
                    Operands = operands
                }
            }, dissolvedParts);
        }

        /// <summary>
        /// Sets the JumpDestination of every step that is the source of a jump connection to the
        /// step behind that connection's target diagram step, and returns all steps.
        /// </summary>
        private List<StepDto> UpdateStepTargets(List<LogicDiagramStepDto> ldSteps, List<LogicDiagramConnectionDto> ldConnections, List<StepDto> steps)
        {
            // Only connections of type Jump are used; standard connections do not change any step.
            var ldJumps = ldConnections.Where(c => c.Type == DiagramConnectionType.Jump);
            // ToDictionary throws ArgumentException if two diagram steps, or two steps below,
            // share an id.
            Dictionary<LogicDiagramStepId, LogicDiagramStepDto> ldStepMap = ldSteps.ToDictionary(s => s.Id);
            Dictionary<StepId, StepDto> stepMap = steps.ToDictionary(s => s.Id);

            foreach (var jump in ldJumps)
            {
                // The indexers throw KeyNotFoundException when a jump's source or target diagram
                // step, or its step, is absent, and .Value throws if Source or Target has no
                // value.
                var jumpStart = ldStepMap[jump.Source.Value].StepId;
                var jumpDestination = ldStepMap[jump.Target.Value].StepId;

                var jumpStep = stepMap[jumpStart];
                jumpStep = jumpStep with
                {
                    SpecificInfo = jumpStep.SpecificInfo with
                    {
                        JumpDestination = jumpDestination
                    }
                };
                // Writing back into the map replaces the record, since with creates a new StepDto
                // rather than changing the old one; if several jumps start at one step, the last
                // one processed wins.
                stepMap[jumpStart] = jumpStep;
            }
            // The list is rebuilt from the map's values, so it holds one entry per distinct step
            // id.
            return stepMap.Values.ToList();
        }

        /// <summary>
        /// Builds one DissolveRepeaterResult per repeater, in the given order, keyed by the
        /// repeater's diagram step id.
        /// </summary>
        internal Dictionary<LogicDiagramStepId, DissolveRepeaterResult> GetDissolveStepParts(List<LogicDiagramStepRepeaterParserInfo> parseInfoInDissolveOrder, ProjectItemCollectionSequence sequence)
        {
            Dictionary<LogicDiagramStepId, DissolveRepeaterResult> dissolvedParts = new Dictionary<LogicDiagramStepId, DissolveRepeaterResult>();
            // A single lookup over the passed sequence is shared by all repeaters, so every part
            // is computed against that sequence and not against one with earlier repeaters already
            // dissolved.
            SequenceLookup originalSequenceLookup = new SequenceLookup(sequence);
            foreach (var repeaterParseInfo in parseInfoInDissolveOrder)
            {
                DissolveRepeaterResult part = CreateDissolvedPart(repeaterParseInfo, originalSequenceLookup);                
                // Dictionary.Add throws ArgumentException if two parse infos name the same
                // repeater diagram step.
                dissolvedParts.Add(part.RepeaterDiagramStepId, part);
            }
            return dissolvedParts;
        }

        /// <summary>
        /// Unrolls one repeater into per-iteration items. With LoopIterations of 1 or less the
        /// iteration list stays empty and only the repeater data reaches the result.
        /// </summary>
        private static DissolveRepeaterResult CreateDissolvedPart(
            LogicDiagramStepRepeaterParserInfo repeaterParseInfo, 
            SequenceLookup originalSequenceLookup)
        {
            // RepeaterInfo pairs the parse info with the lookup and supplies the loop steps,
            // repeater connection, target, cancel operand and iteration counts used below.
            RepeaterInfo repeaterInfo = new RepeaterInfo(
                repeaterParseInfo,
                originalSequenceLookup);
            // First diagram steps to be inserted before repeater
            var iterationInfoList = new List<RepeaterIterationInfo>();

            // Others to be inserted inside loop (in jump connection)
            if (repeaterInfo.LoopIterations > 1)
            {
                int iterationIdx = 0;

                // Iteration 0 reuses the original loop steps; firstStep is the id that iteration
                // 1's first copied diagram step must take so the chain from iteration 0 can
                // already point to it.
                var (firstIterationInfo, firstStep) = GetDissolveItemsFirstIteration(repeaterInfo);
                LogicDiagramStepId newDiagramStepId = firstStep;
                iterationInfoList.Add(firstIterationInfo);

                // Index 0 is already handled, so copies start at index 1; iterationNo is the
                // one-based number used in names, for example index 1 gives the postfix
                // "Iteration2".
                for (iterationIdx = 1; iterationIdx <= repeaterInfo.LastIndexLoopIterations; iterationIdx++)
                {
                    DissolveItems currentIterationDissolveItems = new DissolveItems();
                    int iterationNo = iterationIdx + 1;
                    var hasCancelOperand = repeaterInfo.RepeaterCancelOperand.HasValue;
                    // The copy's first diagram step is given newDiagramStepId, which the previous
                    // iteration's outgoing connection already targets.
                    DissolveItems createdItems = Dissolve(newDiagramStepId, iterationIdx, repeaterInfo);
                    //New statements list
                    newDiagramStepId = new LogicDiagramStepId(Guid.NewGuid());
                    // Maps the original last loop step, the source of the repeater connection, to
                    // its copy in this iteration; the indexer throws if it was not copied.
                    var lastDiagramStepInLoop = createdItems.RelationsOriginalToDissolvedPerIteration[iterationIdx][repeaterInfo.RepeaterConnection.Source.Value];
                    // Recreates the internal loop connections between this iteration's copies.
                    List<LogicDiagramConnectionDto> connectionInCopies = CreateCopiesOfIterationConnections(iterationIdx, repeaterInfo, createdItems);

                    // Every iteration but the last links forward to the next one, either directly
                    // or through an abort jump step.
                    if (iterationIdx < repeaterInfo.LastIndexLoopIterations)
                    {
                        if (hasCancelOperand)
                        {
                            // First throws if the copied last step is not among this iteration's
                            // diagram steps.
                            var lastDiagramStep = createdItems.DiagramSteps.First(s => s.Id.Equals(lastDiagramStepInLoop));
                            var diagramStepId = new LogicDiagramStepId(Guid.NewGuid());
                            // The abort jump step takes the reserved id, and a second fresh id
                            // becomes the target of its outgoing connection.
                            var additionalItems = CreateItemsForAbortJumpStep(iterationIdx, repeaterInfo, lastDiagramStep, newDiagramStepId, diagramStepId);
                            createdItems.Add(additionalItems);
                            // The next iteration starts at that second id, so the chain runs last
                            // step, jump step, next iteration.
                            newDiagramStepId = diagramStepId;
                        }
                        else
                        {
                            //Connect
                            var connectionInCopy = CopyHelper.Copy(repeaterInfo.RepeaterConnection, lastDiagramStepInLoop, newDiagramStepId, CreateIterationPostfix(iterationNo));
                            // Without a cancel operand the repeater connection is copied from this
                            // iteration's last step straight to the next iteration's first step.
                            connectionInCopies.Add(connectionInCopy);
                        }
                    }
                    // The last iteration closes the chain back into the repeater diagram step
                    // instead of linking forward.
                    if (iterationIdx == repeaterInfo.LastIndexLoopIterations)
                    {
                        string iterationName = CreateIterationPostfix(iterationNo);
                        // Example: for index 2, iterationNo 3 gives the name
                        // "LastStepIterationIteration3ToRepeater".
                        var connectionInCopyToRepeater = new LogicDiagramConnectionDto("LastStepIteration" + iterationName + "ToRepeater")
                        {
                            Id = new LogicDiagramConnectionId(Guid.NewGuid()),
                            Target = repeaterInfo.RepeaterDiagramStepId,
                            Source = lastDiagramStepInLoop,
                            Type = DiagramConnectionType.Standard,
                        };
                        connectionInCopies.Add(connectionInCopyToRepeater);                        
                    }

                    //ZoneExchange
                    //Get steps of copied repeater target
                    var originalRepeaterTargetStepDiagramStepId = createdItems.RelationsOriginalToDissolvedPerIteration[iterationIdx][repeaterInfo.RepeaterTargetDiagramStepId];
                    // Finds the step of this iteration's copy of the repeater target;
                    // FindStepFromRelation throws if no relation exists for it.
                    var repeaterTargetStepId = FindStepFromRelation(createdItems.DiagramRelations, originalRepeaterTargetStepDiagramStepId);

                    // The iteration's items combine the copied steps with the connections built
                    // above.
                    currentIterationDissolveItems.Add(createdItems);
                    currentIterationDissolveItems.AddRange(connectionInCopies);
                    // The step list passed on holds only this iteration's copied steps.
                    RepeaterIterationInfo iterationInfo = CreateRepeaterIterationInfo(iterationIdx, currentIterationDissolveItems, repeaterInfo, repeaterTargetStepId, createdItems.Steps.Select(item => item.Id).ToList());
                    iterationInfoList.Add(iterationInfo);
                }
            }
            // The iteration infos, together with the original lookup, are turned into the combined
            // dissolve items stored in the result.
            DissolveInfoRepeater dissolveInfo = DissolveInfoRepeater.Create(iterationInfoList, originalSequenceLookup);
            // Copy and init with new id and so on..
            // Replace in diagram the repeater with the garbled copied structure
            return DissolveRepeaterResult.Create(repeaterInfo, dissolveInfo.DissolveItems);
        }

        /// <summary>
        /// Builds iteration 0 from the original loop steps and returns it together with the diagram
        /// step id that iteration 1 must start at.
        /// </summary>
        private static(RepeaterIterationInfo, LogicDiagramStepId) GetDissolveItemsFirstIteration(RepeaterInfo repeaterInfo)
        {
            // Reserved id: either the abort jump step's id or, without cancel, the first step of
            // iteration 1.
            LogicDiagramStepId newDiagramStepId = new LogicDiagramStepId(Guid.NewGuid());
            int iterationIdx = 0;
            int iterationNo = iterationIdx + 1;
            DissolveItems firstIterationDissolveItems = new DissolveItems();
            foreach (var diagramStepId in repeaterInfo.DiagramLoopSteps)
            {
                // Each original loop step maps to itself for index 0, so later lookups by original
                // id work for the first iteration too.
                firstIterationDissolveItems.Add(iterationIdx, diagramStepId, diagramStepId);
            }

            // Handle Cancel
            // Do not include original connection to repeater
            if (repeaterInfo.RepeaterCancelOperand.HasValue)
            {
                // The original last step of the loop, the source of the repeater connection,
                // becomes the predecessor of the abort jump step.
                var lastDiagramStepOfLoop = repeaterInfo.RepeaterConnection.Source.Value;
                var diagramStepId = new LogicDiagramStepId(Guid.NewGuid());
                // The jump step gets the reserved id; its outgoing connection targets the new
                // diagramStepId, which is returned as iteration 1's start.
                DissolveItems additionalItems = CreateItemsForAbortJumpStep(iterationIdx, repeaterInfo, lastDiagramStepOfLoop, newDiagramStepId, diagramStepId,"Connection_to_");                
                firstIterationDissolveItems.Add(additionalItems);
                //Insert jump and recycle zone
                newDiagramStepId = diagramStepId;
            }
            else
            {
                //Copy connection to loop
                var connectionInCopy = CopyHelper.Copy(repeaterInfo.RepeaterConnection, repeaterInfo.RepeaterConnection.Source.Value, newDiagramStepId, CreateIterationPostfix(iterationNo));
                // The copy is named with the postfix "Iteration1" and links the original last step
                // to iteration 1's first step.
                firstIterationDissolveItems.Add(connectionInCopy);
            }
            // These are the steps created here (the jump step when a cancel operand exists)
            // followed by the repeater's original loop step ids.
            List<StepId> loopSteps = firstIterationDissolveItems.Steps.Select(item => item.Id).ToList();
            loopSteps.AddRange(repeaterInfo.LoopStepIds);
            var iterationInfo = CreateRepeaterIterationInfo(iterationIdx, firstIterationDissolveItems, repeaterInfo, repeaterInfo.RepeaterTargetStep.Id, loopSteps);
            return (iterationInfo, newDiagramStepId);
        }

        /// <summary>
        /// Returns the step id of the first relation whose diagram step matches diaId, by linear
        /// scan.
        /// </summary>
        private static StepId FindStepFromRelation(List<StepDiagramRelationDto> diagramRelations, LogicDiagramStepId diaId)
        {
            foreach (var relation in diagramRelations)
            {
                if (relation.DiagramStepId.Equals(diaId))
                    return relation.StepId;
            }
            // Reached only when no relation matches.
            throw new InvalidOperationException($"{nameof(StepDiagramRelationDto)} with Id '{diaId}' must exist.");
        }

        /// <summary>
        /// Copies every loop step for one iteration: step, operands, diagram step and relation,
        /// giving the first copy newDiagramStepId and each later copy a fresh id, in
        /// DiagramLoopSteps order.
        /// </summary>
        private static DissolveItems Dissolve(LogicDiagramStepId newDiagramStepId, int iterationIndex, RepeaterInfo repeaterInfo)
        {
            int iterationNo = iterationIndex + 1;
            DissolveItems dissolveItems = new DissolveItems();
            foreach (var diagramStepId in repeaterInfo.DiagramLoopSteps)
            {
                // Records the original-to-copy mapping for this iteration before copying, which
                // CreateDissolvedPart and CreateCopiesOfIterationConnections use to translate ids.
                dissolveItems.Add(iterationIndex, diagramStepId, newDiagramStepId);
                var diagramStep = repeaterInfo.OriginalSequence.GetDiagramStep(diagramStepId);
                var stepId = diagramStep.StepId;
                var step = repeaterInfo.OriginalSequence.GetStep(stepId);
                var relation = repeaterInfo.OriginalSequence.GetStepRelation(stepId);

                // Create copy per iteration
                // StepExchange
                var (stepCopy, relationCopy) = CopyHelper.Copy((step, relation), newDiagramStepId, CreateIterationPostfix(iterationNo));
                // The copied step's id is needed so the copied operands and diagram step point at
                // the copy and not at the original step.
                var newStepId = stepCopy.Id;
                dissolveItems.Add(stepCopy);

                // ZoneExchange
                if (repeaterInfo.OriginalSequence.HasOperands(stepId))
                {
                    // Operands are copied only when the original step has any, and are attached to
                    // the copied step id.
                    var operands = repeaterInfo.OriginalSequence.GetOperands(stepId);
                    dissolveItems.AddRange(CopyHelper.Copy(operands, stepCopy.Id));
                }

                // DiagramStepExchange
                var diagramStepCopy = CopyHelper.Copy(diagramStep, newDiagramStepId, newStepId, CreateIterationPostfix(iterationNo));
                // The diagram step copy takes the reserved diagram id and the new step id, with
                // the iteration postfix in its name.
                dissolveItems.Add(diagramStepCopy);

                // RelationExchange
                dissolveItems.Add(relationCopy);
                // Next diagramStep id
                newDiagramStepId = new LogicDiagramStepId(Guid.NewGuid());
            }
            return dissolveItems;
        }

        /// <summary>
        /// Copies the original connections whose source lies inside this iteration's loop steps,
        /// translating ids to the copies.
        /// </summary>
        private static List<LogicDiagramConnectionDto> CreateCopiesOfIterationConnections(int iterationIdx, RepeaterInfo repeaterInfo, DissolveItems dissolvedItems)
        {
            int iterationNo = iterationIdx + 1;
            var dissolvedConnections = new List<LogicDiagramConnectionDto>();
            // All diagram connections of the original sequence are scanned; connections with a
            // missing source or target are skipped.
            var connections = repeaterInfo.OriginalSequence.GetDiagramConnections();
            foreach (var connection in connections)
            {
                if (connection.Source.HasValue)
                {
                    if (connection.Target.HasValue)
                    {
                        //If connection not starts at repeater step
                        //If connection not ends at repeater step send to cancel code ending box
                        //Copy between steps and externals
                        if (dissolvedItems.RelationsOriginalToDissolvedPerIteration[iterationIdx].ContainsKey(connection.Source.Value))
                        {
                            // Connections into the repeater are not copied; the caller builds the
                            // forward link or the final link back to the repeater itself.
                            if (!connection.Target.Equals(repeaterInfo.RepeaterDiagramStepId))
                            {
                                // Source is translated to its copy; the target stays the original
                                // id unless it is also a loop step.
                                LogicDiagramStepId diaSource = dissolvedItems.RelationsOriginalToDissolvedPerIteration[iterationIdx][connection.Source.Value];
                                LogicDiagramStepId diaTarget = connection.Target.Value;
                                var isExternal = false;
                                if (dissolvedItems.RelationsOriginalToDissolvedPerIteration[iterationIdx].ContainsKey(connection.Target.Value))
                                {
                                    diaTarget = dissolvedItems.RelationsOriginalToDissolvedPerIteration[iterationIdx][connection.Target.Value];
                                }
                                else
                                {
                                    // A target outside the loop marks the connection as external;
                                    // only jump connections survive this case.
                                    isExternal = true;
                                    //Continue; Ignore connection because it has no target inside repeater.
                                    //Nothing needs to be added, repeater will be removed.
                                    if (connection.Type != DiagramConnectionType.Jump)
                                    {
                                        //there is one external case, that has cascading effect with self repeat (producing double abort structure)
                                        continue;
                                    }
                                }
                                // Example: index 1 gives "Iteration2"; external jumps get no
                                // postfix and keep their original outside target.
                                string postfix = CreateIterationPostfix(iterationNo);
                                if (isExternal)
                                    postfix = string.Empty;

                                // Each copy is built from the original connection with the
                                // translated ends.
                                var connectionInCopy = CopyHelper.Copy(connection, diaSource, diaTarget, postfix);
                                dissolvedConnections.Add(connectionInCopy);
                            }
                        }
                    }
                }
            }
            return dissolvedConnections;
        }

        /// <summary>
        /// Uses the previous diagram step's name as the prefix of the incoming connection's name.
        /// </summary>
        private static DissolveItems CreateItemsForAbortJumpStep(int iterationIdx, RepeaterInfo repeaterInfo, LogicDiagramStepDto previousDiagramStep, LogicDiagramStepId diagramStepId, LogicDiagramStepId nextDiagramStepId)
        {
            return CreateItemsForAbortJumpStep(iterationIdx,repeaterInfo,previousDiagramStep.Id,diagramStepId,nextDiagramStepId,previousDiagramStep.Name);
        }
        /// <summary>
        /// Builds one jump step that targets the repeater step, together with its diagram step,
        /// relation, incoming and outgoing standard connections, a jump connection to the repeater,
        /// and a jump operand in the repeater's cancel zone. Callers must ensure
        /// RepeaterCancelOperand has a value; .Value throws otherwise.
        /// </summary>
        private static DissolveItems CreateItemsForAbortJumpStep(int iterationIdx, RepeaterInfo repeaterInfo, LogicDiagramStepId previousDiagramStepId, LogicDiagramStepId diagramStepId, LogicDiagramStepId nextDiagramStepId,string nameLastStep)
        {
            //Insert Jump => EndlessLoopDetected / ManyIterationSteps / AvoidWatchdogTimer
            //jump => Jump / Cut to  / Cut / False....
            string nameItemStep = CreateName(repeaterInfo.RepeaterStep.Name, iterationIdx);
            // CreateName leaves names unchanged for index 0; index 1 gives, for example,
            // "Fill_Iteration2" for a repeater named "Fill".
            string hmiDisplayTextStep = CreateName(repeaterInfo.RepeaterStep.HmiDisplayText, iterationIdx);
            DissolveItems items = new DissolveItems();
            
            // The jump step gets a new step id, while its diagram id comes from the caller so
            // chains built earlier can already target it.
            var stepId = new StepId(Guid.NewGuid());
            var step = new StepDto(nameItemStep)
            {
                Id = stepId,
                HmiDisplayText = hmiDisplayTextStep,
                SpecificInfo = new StepSpecificInfoDto(stepId, StepType.Jump)
                {
                    JumpDestination = repeaterInfo.RepeaterStep.Id
                }
            };
            // Its JumpDestination is the repeater step itself, matching the abort jump connection
            // added below.
            items.Add(step);
            
            var diagramStep = new LogicDiagramStepDto(nameItemStep)
            {
                Id = diagramStepId,
                StepId = stepId,
                StepType = StepType.Jump
            };
            items.Add(diagramStep);

            // Update step relation
            var stepRelation = new StepDiagramRelationDto("Relation")
            {
                StepId = stepId,
                DiagramStepId = diagramStepId,
            };
            items.Add(stepRelation);
            
            // recycle zone
            var incomingConnection = new LogicDiagramConnectionDto(nameLastStep+ "_" + diagramStep.Name)
            {
                Id = new LogicDiagramConnectionId(Guid.NewGuid()),
                Type = DiagramConnectionType.Standard,
                Source = previousDiagramStepId,
                Target = diagramStepId
            };
            // Links the previous diagram step to the jump step with a standard connection named
            // from both step names.
            items.Add(incomingConnection);

            // Abort connection to repeater
            var abortConnection = new LogicDiagramConnectionDto($"Abort_Iteration{iterationIdx}")
            {
                Id = new LogicDiagramConnectionId(Guid.NewGuid()),
                Type = DiagramConnectionType.Jump,
                Source = diagramStepId,
                Target = repeaterInfo.RepeaterDiagramStepId
            };
            // Named with the zero-based index, so iteration 0 yields "Abort_Iteration0".
            items.Add(abortConnection);

            // Next step connection
            var nextConnection = new LogicDiagramConnectionDto("Conn_" + diagramStep.Name + "_ToNext")
            {
                Id = new LogicDiagramConnectionId(Guid.NewGuid()),
                Type = DiagramConnectionType.Standard,
                Source = diagramStepId,
                Target = nextDiagramStepId
            };
            // Continues the chain from the jump step to nextDiagramStepId, which callers use as
            // the next iteration's first step.
            items.Add(nextConnection);
            
            // Recycle operands
            // jump destination is the step so that a code ending structured text can be build
            var jumpOperand = Operand.Jump(stepId, repeaterInfo.RepeaterCancelOperand.Value.ZoneId,"SystemJump");
            // The operand is placed in the zone of the repeater's cancel operand and tied to the
            // new jump step.
            items.Add(jumpOperand);
            return items;
        }



        /// <summary>
        /// Idx 0 means first iteration. It ignores _iterations
        /// </summary>
        private static string CreateName(string name, int idx)
        {
            // Example: idx 2 gives "_Iteration3", so "Fill" becomes "Fill_Iteration3".
            var iteration = idx == 0 ? "" : $"_{CreateIterationPostfix(idx + 1)}";
            return $"{name}{iteration}";
        }

        /// <summary>
        /// Takes a one-based number; callers pass iteration index plus one.
        /// </summary>
        private static string CreateIterationPostfix(int iterationNo)
        {
            return $"Iteration{iterationNo}";
        }

        /// <summary>
        /// Forwards to RepeaterIterationInfo.Create with the arguments reordered.
        /// </summary>
        private static RepeaterIterationInfo CreateRepeaterIterationInfo(int iteration, DissolveItems dissolveItems, RepeaterInfo repeaterInfo, StepId firstStep, List<StepId> loopSteps)
        {
            return RepeaterIterationInfo.Create(repeaterInfo, dissolveItems, iteration, firstStep, loopSteps);
        }

        /// <summary>
        /// Flattens the repeaters of all branches into one list and sorts it with Compare; branch
        /// keys play no part in the order.
        /// </summary>
        internal List<LogicDiagramStepRepeaterParserInfo> PrepareIncorrectDissolveOrder(Dictionary<Guid, List<LogicDiagramStepRepeaterParserInfo>> repeaterParseInfoPerBranch)
        {
            List<LogicDiagramStepRepeaterParserInfo> toSortAndReturnList = new List<LogicDiagramStepRepeaterParserInfo>();
            foreach (var branch in repeaterParseInfoPerBranch)
            {
                foreach (var repeaterParseInfo in branch.Value)
                {
                    toSortAndReturnList.Add(repeaterParseInfo);
                }
            }
            // List.Sort is not stable, so repeaters that Compare ranks equal may come out in any
            // relative order.
            toSortAndReturnList.Sort(Compare);
            return toSortAndReturnList;
        }
        /// <summary>
        /// Orders by BranchDeep descending, then by RepeaterStepOrderNumber ascending; for example
        /// depths 2 and 1 sort depth 2 first, and equal depths with order numbers 5 and 3 sort 3
        /// first.
        /// </summary>
        private int Compare(LogicDiagramStepRepeaterParserInfo x, LogicDiagramStepRepeaterParserInfo y)
        {
            //Branch deep is like priority
            if (x.BranchDeep > y.BranchDeep)
            {
                //negative Value means second comes after first
                return -1;
            }else if (x.BranchDeep < y.BranchDeep)
            {
                //positive Value means second comes before first
                return 1;
            }
            else
            {
                //Branch deep is equal
                //compare order number
                if (y.BranchDeep == x.BranchDeep)
                {
                    // Reached only for equal depths; smaller order numbers come first.
                    if (x.RepeaterStepOrderNumber < y.RepeaterStepOrderNumber)
                    {
                        return -1;// x goes first
                    }
                    else if (x.RepeaterStepOrderNumber > y.RepeaterStepOrderNumber)
                    {
                        return 1;// x goes last
                    }
                }
            }
            // Equal depth and equal order number rank the two repeaters as equal.
            return 0;
        }
    }
}
