namespace Bridelor.Project.Model.ProjectItems.Modification;

using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

/// <summary>
/// Klasse zum anlegen einer Kopie von Elementen (HardwareZone und Sequence).
/// </summary>
internal static class ItemModification
{
    /// <summary>
    /// Methode zum anlegen einer Kopie von einer <paramref name="original"/> Hardwere Zone.
    /// </summary>
    /// <param name="original">Orginal HardwareZone die kopiert werden soll.</param>
    /// <param name="id">Id von der HardwareZone.</param>
    /// <param name="oldNewParameterParent">gibt das Mapping der alten zur neuen Parameter an.</param>
    /// <returns>Eine Kopie von dem Orginal mit den dazugehörigen Elemente.</returns>
    public static ProjectItemCollectionHwInfo Copy(ProjectItemCollectionHwInfo original, HardwareZoneId id, Dictionary<ParameterId, ParameterId> oldNewParameterParent)
    {
        // All new ids are generated before any element is copied. Cross references such as a
        // function mapping pointing to a CMZ then resolve regardless of the order the collections
        // are copied in.
        var hwzMapping = Create(original, oldNewParameterParent);

        var parameterCollection = CopyParameters(original.ParameterCollection, hwzMapping.OldNewParameter);
        var notes = CopyNotes(original.Notes);
        var cmzCollection = CopyCmzs(original.CmzCollection, hwzMapping);
        // Sequences receive the zone's full parameter mapping, not the parent mapping. Every
        // sequence then sees the new ids of the zone parameters as well as those from above.
        var sequences = CopySequences(original.Sequences, hwzMapping.OldNewParameter);

        // The zone info lists the ids of the new sequences, CMZ collections and parameter
        // collections, so it is built after they are copied.
        var hwInfo = original.HardwareZoneInfo with
        {
            Id = id,
            Name = CopyName(original.HardwareZoneInfo.Name),
            SequenceIds = sequences.Select(item => item.SequenceInfo.Id).ToList(),
            CmzCollectionIds = cmzCollection.Select(item => item.Id).ToList(),
            ParameterCollectionIds = parameterCollection.Select(item => item.Id).ToList()
        };

        return original with
        {
            HardwareZoneInfo = hwInfo,
            Notes = notes,
            CmzCollection = cmzCollection,
            ParameterCollection = parameterCollection,
            Sequences = sequences
        };
    }

    /// <summary>
    /// Mapping Objekt erstellen welches immer die neuen zu den alten ItemId mapt.
    /// </summary>
    /// <param name="original">originalen HardwareZone.</param>
    /// <param name="oldNewParameterParent">Mapping für die ParamterIds.</param>
    /// <returns>Ein IdMapping Objekt.</returns>
    private static HwzIdMappingOldNew Create(ProjectItemCollectionHwInfo original, Dictionary<ParameterId, ParameterId> oldNewParameterParent)
    {
        var parameterMapping = new Dictionary<ParameterId, ParameterId>();
        var cmzMapping = new Dictionary<CmzId, CmzId>();

        foreach (var (key, guid) in oldNewParameterParent)
        {
            // Parent mappings go in first, so parameters owned by an enclosing element resolve to
            // that element's new id. Dictionary.Add throws if a local parameter id is also a
            // parent key, so ids must not overlap.
            parameterMapping.Add(key, guid);
        }
        foreach (var collection in original.ParameterCollection)
        {
            foreach (var param in collection.Parameters)
            {
                parameterMapping.Add(param.Id, new ParameterId(Guid.NewGuid()));
            }
        }

        foreach (var cmzCol in original.CmzCollection)
        {
            foreach (var cmz in cmzCol.Cmzs)
            {
                cmzMapping.Add(cmz.Id, new CmzId(Guid.NewGuid()));
            }
        }

        return new HwzIdMappingOldNew() { OldNewParameter = parameterMapping, OldNewCmz = cmzMapping };
    }

    private static List<CmzCollectionDto> CopyCmzs(List<CmzCollectionDto> collection, ItemMapper mapper)
    {
        var result = new List<CmzCollectionDto>();

        foreach (var item in collection)
        {
            // Each CMZ collection is copied with the shared mapper, so CMZ ids match what other
            // copied elements refer to.
            var copy = CopyCmzs(item, mapper);
            result.Add(copy);
        }

        return result;
    }

    private static List<ProjectItemCollectionSequence> CopySequences(List<ProjectItemCollectionSequence> original, Dictionary<ParameterId, ParameterId> oldNewParameterParent)
    {
        var result = new List<ProjectItemCollectionSequence>();

        foreach (var sequence in original)
        {
            // Every sequence gets a fresh id. The zone's sequence id list is read back from these
            // copies.
            var copy = Copy(sequence, new SequenceId(Guid.NewGuid()), oldNewParameterParent);
            result.Add(copy);
        }

        return result;
    }

    /// <summary>
    /// erstellt eine kopie von der <paramref name="original"/> Sequence.
    /// </summary>
    /// <param name="original">original Sequenz die kopiert werden soll, mit der neune Id.</param>
    /// <param name="id">SequenzId.</param>
    /// <param name="oldNewParameterParent">gibt das Mapping der alten zur neuen Parameter an.</param>
    ///  <returns>gibt eine kopie der Sequenz mit den jeweiligen Elementen zurück.</returns>
    public static ProjectItemCollectionSequence Copy(ProjectItemCollectionSequence original, SequenceId id, Dictionary<ParameterId, ParameterId> oldNewParameterParent)
    {
        // The mapping is built once and shared by every copy step below, so every reference to the
        // same old id gets the same new id.
        var idMappings = Create(original, oldNewParameterParent);

        var parameterCollection = CopyParameters(original.ParameterCollection, idMappings);

        var logic = CopyLogic(original.StepCollection, original.LogicDiagram, idMappings);
        var stepCollection = logic.Steps;
        var diagram = logic.Diagram;

        var zoneCollection = CopyZones(original.ZoneCollection, idMappings);

        var zoneOperandCollection = CopyOperands(original.ZoneOperandCollection, idMappings);

        var notes = CopyNotes(original.Notes);

        var cmzCollection = CopyCmzs(original.CmzCollection, idMappings);
        // The CMZs take their groups from the copied group collection too.
        cmzCollection = cmzCollection with { Cmzs = cmzCollection.Cmzs.Select(cmz => cmz with { Group = idMappings.GetId(cmz.Group) }).ToList() };

        var paramListCollection = CopyParameterList(original.ParameterListCollection, idMappings);

        var functionInstanceCollection = CopyFunctionInstances(original.FunctionInstanceCollection, idMappings);
        // Unlike the other collections, this one takes no mapping, because its instances are not
        // carried over.
        var functionCompositionInstanceCollection = CopyFunctionCompositionInstances(original.FunctionCompositionInstanceCollection);

        var interLockCollection = CopyInterlocks(original.InterlockCollection, idMappings);

        var groupCollection = original.GroupCollection is null ? null : CopyGroups(original.GroupCollection, idMappings);

        // The info record holds the ids of every sub-collection, so it is built after all of them
        // exist. Otherwise it would still name the original collections.
        var seqInfo = original.SequenceInfo with
        {
            Id = id,
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            Name = CopyName(original.SequenceInfo.Name),
            Notes = notes.Select(item => item.Id).ToList(),
            CmzCollectionId = cmzCollection.Id,
            ParameterCollectionId = parameterCollection.Id,
            ParameterListCollectionId = paramListCollection.Id,
            ZoneOperandCollectionId = zoneOperandCollection.Id,
            StepCollectionId = stepCollection.Id,
            LogicDiagramId = diagram.Id,
            FunctionInstanceCollectionId = functionInstanceCollection.Id,
            FunctionCompositionInstanceCollectionId = functionCompositionInstanceCollection.Id,
            InterlockCollectionId = interLockCollection.Id,
            ZoneCollectionId = zoneCollection.Id,
            GroupCollectionId = groupCollection?.Id ?? original.SequenceInfo.GroupCollectionId
        };

        return original with
        {
            SequenceInfo = seqInfo,
            Notes = notes,
            CmzCollection = cmzCollection,
            ParameterCollection = parameterCollection,
            ParameterListCollection = paramListCollection,
            ZoneOperandCollection = zoneOperandCollection,
            StepCollection = stepCollection,
            LogicDiagram = diagram,
            FunctionInstanceCollection = functionInstanceCollection,
            FunctionCompositionInstanceCollection = functionCompositionInstanceCollection,
            InterlockCollection = interLockCollection,
            ZoneCollection = zoneCollection,
            GroupCollection = groupCollection,
            // copy extras
            InterlockStored = original.InterlockStored,
            StepTimeMonitoringPersistent = original.StepTimeMonitoringPersistent,
            IsExcluded = original.IsExcluded,
            MonitoringBufferLength = original.MonitoringBufferLength,
            SaveInterlockMessages = original.SaveInterlockMessages,
            StepTimeMonitoringDigits = original.StepTimeMonitoringDigits
        };
    }

    /// <summary>
    /// erstellt ein IdMapping von der <paramref name="original"/> zu den alten.
    /// </summary>
    /// <param name="original">Orginal Sequenzen.</param>
    /// <param name="oldNewParameterParents">Mapping der Parameterids die nicht in der Sequenz liegen sonder aus dem äußeren.</param>
    /// <returns>gibt das IdMapping Objekt zurück.</returns>
    private static SequenceIdMappingOldNew Create(ProjectItemCollectionSequence original, Dictionary<ParameterId, ParameterId> oldNewParameterParents)
    {
        var parameterMapping = new Dictionary<ParameterId, ParameterId>();
        var parameterListMapping = new Dictionary<ParameterListId, ParameterListId>();
        var diagramStepMapping = new Dictionary<LogicDiagramStepId, LogicDiagramStepId>();
        var stepMapping = new Dictionary<StepId, StepId>();
        var zoneMapping = new Dictionary<ZoneId, ZoneId>();
        var cmzMapping = new Dictionary<CmzId, CmzId>();
        var groupMapping = new Dictionary<GroupInfoId, GroupInfoId>();

        // add mapping from outside
        foreach (var (key, value) in oldNewParameterParents)
        {
            // Outer mappings are added before the sequence's own parameters. A sequence inside a
            // copied zone then resolves references to zone parameters to the zone's new ids
            // instead of leaving the old ones. An id that is in both the outer mapping and the
            // sequence's parameters makes Add throw.
            parameterMapping.Add(key, value);
        }

        // add other mappings first 
        foreach (var param in original.ParameterCollection.Parameters)
        {
            parameterMapping.Add(param.Id, new ParameterId(Guid.NewGuid()));
        }

        foreach (var param in original.ParameterListCollection.ParameterLists)
        {
            parameterListMapping.Add(param.Id, new ParameterListId(Guid.NewGuid()));
        }

        foreach (var diagramStep in original.LogicDiagram.Steps)
        {
            diagramStepMapping.Add(diagramStep.Id, new LogicDiagramStepId(Guid.NewGuid()));
            // A diagram step's StepId gets its new id here, so the later pass over the step
            // collection reuses it. The diagram step, its step and the relations between them then
            // all point to the same new StepId.
            stepMapping.Add(diagramStep.StepId, new StepId(Guid.NewGuid()));
        }

        foreach (var step in original.StepCollection.Steps)
        {
            // Steps already mapped through a diagram step are skipped. Dictionary.Add would throw
            // ArgumentException on the second key, and a second fresh id would split one step into
            // two identities.
            if (!stepMapping.ContainsKey(step.Id))
            {
                stepMapping.Add(step.Id, new StepId(Guid.NewGuid()));
            }
        }

        foreach (var step in original.ZoneCollection.Zones)
        {
            zoneMapping.Add(step.Id, new ZoneId(Guid.NewGuid()));
        }

        foreach (var cmz in original.CmzCollection.Cmzs)
        {
            cmzMapping.Add(cmz.Id, new CmzId(Guid.NewGuid()));
        }

        // GroupCollection may be null. In that case the group mapping stays empty.
        if (original.GroupCollection is not null)
        {
            foreach (var group in original.GroupCollection.GroupInfos)
            {
                groupMapping.Add(group.Id, new GroupInfoId(Guid.NewGuid()));
            }
        }

        return new SequenceIdMappingOldNew()
        {
            OldNewParameter = parameterMapping,
            OldNewParameterLists = parameterListMapping,
            OldNewDiagramSteps = diagramStepMapping,
            OldNewSteps = stepMapping,
            OldNewZones = zoneMapping,
            OldNewCmz = cmzMapping,
            OldNewGroups = groupMapping
        };
    }

    /// <summary>
    /// Methode zum Kopieren der GroupCollection.
    /// </summary>
    /// <param name="original">orginale GroupCollection.</param>
    /// <param name="mapping">IdMapping Objekt aus der Sequenz.</param>
    /// <returns>neue Kopie.</returns>
    private static GroupInfoCollectionDto CopyGroups(GroupInfoCollectionDto original, SequenceIdMappingOldNew mapping)
    {
        var newGroups = new List<GroupInfoDto>();
        foreach (var group in original.GroupInfos)
        {
            // Groups get the new ids of the group mapping built in Create, which the copied steps
            // and zones refer to.
            var copy = group with
            {
                Id = mapping.GetId(group.Id),
                Name = CopyName(group.Name),
            };
            newGroups.Add(copy);
        }

        return original with
        {
            Id = new GroupInfoCollectionId(Guid.NewGuid()),
            GroupInfos = newGroups
        };
    }

    /// <summary>
    /// Methode zum Kopieren der Interlock Collection aus der Sequenz.
    /// </summary>
    /// <param name="original">orginale Interlock Collection.</param>
    /// <param name="mapping">Mapping Objekt aus der Sequenz.</param>
    /// <returns>neue Kopie.</returns>
    private static ZoneInterlockCollectionDto CopyInterlocks(ZoneInterlockCollectionDto original, SequenceIdMappingOldNew mapping)
    {
        var newInterlocks = new List<ZoneInterlockDto>();
        foreach (var interlock in original.Interlocks)
        {
            var copy = interlock with
            {
                SourceZoneId = mapping.GetId(interlock.SourceZoneId),
                Name = CopyName(interlock.Name),
                Values = CopyValues(interlock.Values, mapping)
            };
            newInterlocks.Add(copy);
        }

        return original with
        {
            Id = new ZoneInterlockCollectionId(Guid.NewGuid()),
            Interlocks = newInterlocks,
        };
    }

    /// <summary>
    /// Copieren der ZonenInterlockValueDtos in ein neues Array.
    /// </summary>
    /// <param name="values">orginale Array wo die Werte drin liegen.</param>
    /// <param name="mapping">Mapping Objekt aus der Sequence.</param>
    /// <returns>neues Array der Values.</returns>
    private static IReadOnlyList<ZoneInterlockValueDto> CopyValues(IReadOnlyList<ZoneInterlockValueDto> values, SequenceIdMappingOldNew mapping)
    {
        var newValues = new List<ZoneInterlockValueDto>();
        foreach (var value in values)
        {
            var copy = value with
            {
                Name = CopyName(value.Name),
                TargetZone = mapping.GetId(value.TargetZone)
            };
            newValues.Add(copy);
        }

        return newValues;
    }

    /// <summary>
    /// Methode zum Collection an der FunctionInstance.
    /// </summary>
    /// <param name="original">Orginale Functioninstance Collection.</param>
    /// <param name="mapping">IdMapping Objekt der Sequenzen.</param>
    /// <returns>neue Collection Instanz.</returns>
    private static FunctionInstanceCollectionDto CopyFunctionInstances(FunctionInstanceCollectionDto original, SequenceIdMappingOldNew mapping)
    {
        var newInstances = new List<FunctionInstanceDto>();
        foreach (var instance in original.Instances)
        {
            // The new id is created before the record is built because CopyMappings needs it to
            // re-point every mapping at this instance.
            var newId = new FunctionInstanceId(Guid.NewGuid());
            var copy = instance with
            {
                Id = newId,
                Name = CopyName(instance.Name),
                Mappings = CopyMappings(newId, instance.Mappings, mapping),
                ConnectionPointLinks = CopyLinks(instance.ConnectionPointLinks, mapping)
            };
            newInstances.Add(copy);
        }

        return original with
        {
            Id = new FunctionInstanceCollectionId(Guid.NewGuid()),
            Instances = newInstances,
        };
    }

    /// <summary>
    /// Methode zum Kopieren der Links zu der FunctionInstance.
    /// </summary>
    /// <param name="connectionPointLinks">Collection der Orginal Links.</param>
    /// <param name="idMappings">IdMapping Objekt der Sequenzen.</param>
    /// <returns>neue Collection der Links.</returns>
    private static IReadOnlyList<FunctionConnectionLinkDto> CopyLinks(
        IReadOnlyList<FunctionConnectionLinkDto> connectionPointLinks, SequenceIdMappingOldNew idMappings)
    {
        var newLinks = new List<FunctionConnectionLinkDto>();
        foreach (var link in connectionPointLinks)
        {
            // Only links of type Parameter are carried into the copy. Links of any other type are
            // not added to the result.
            if (link.LinkType == FunctionConnectionLinkType.Parameter)
            {
                var linkTargetParam = link.LinkTarget;
                var paramId = new ParameterId(link.LinkTarget.Guid);
                // A target that is not in the mapping, for example a parameter outside the copied
                // tree, keeps its original Guid. The copy then still links to that outside
                // parameter.
                if (idMappings.OldNewParameter.ContainsKey(paramId))
                {
                    // The new parameter Guid is wrapped back into a link target id because the
                    // link stores targets untyped.
                    linkTargetParam = new FunctionConnectionLinkTargetId(idMappings.OldNewParameter[paramId].Guid);
                }
                var copy = link with
                {
                    Id = new FunctionConnectionLinkId(Guid.NewGuid()),
                    LinkTarget = linkTargetParam
                };

                newLinks.Add(copy);
            }
        }

        return newLinks;
    }

    /// <summary>
    /// Methode zum Kopieren der Mappings der FunctionInstance.
    /// </summary>
    /// <param name="newFuncInstId">Neue FunctionInstanceId.</param>
    /// <param name="mappings">Orginale FunctionConnectionPoint Mappings.</param>
    /// <param name="idMappings">IdMapping Objekt.</param>
    /// <returns>neue Liste der Mappings.</returns>
    private static List<FunctionConnectionPointMappingDto> CopyMappings(
        FunctionInstanceId newFuncInstId,
        IReadOnlyList<FunctionConnectionPointMappingDto> mappings, SequenceIdMappingOldNew idMappings)
    {
        var newMappings = new List<FunctionConnectionPointMappingDto>();
        foreach (var mapping in mappings)
        {
            // Starts as the empty id. If the item type matches none of the branches below, or the
            // old id is not in the matching mapping, the copy keeps this empty id instead of the
            // original id.
            var newMappingId = new FunctionConnectionPointMappingItemId(Guid.Empty);
            if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.Parameter)
            {
                // The mapping item's Guid is read as a parameter id because the item type says
                // what kind of element it refers to. Each branch below looks in only one mapping.
                var paramId = new ParameterId(mapping.MappingItemId.Guid);
                if (idMappings.OldNewParameter.ContainsKey(paramId))
                {
                    newMappingId = new FunctionConnectionPointMappingItemId(idMappings.OldNewParameter[paramId].Guid);
                }
            }

            if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.Cmz)
            {
                var cmzId = new CmzId(mapping.MappingItemId.Guid);
                if (idMappings.OldNewCmz.ContainsKey(cmzId))
                {
                    newMappingId = new FunctionConnectionPointMappingItemId(idMappings.OldNewCmz[cmzId].Guid);
                }
            }

            // All three signal directions refer to zones, so they share the zone mapping.
            if (mapping.MappingItemType == FunctionConnectionPointMappingItemType.SignalIn ||
                mapping.MappingItemType == FunctionConnectionPointMappingItemType.SignalInOut ||
                mapping.MappingItemType == FunctionConnectionPointMappingItemType.SignalOut)
            {
                var zoneId = new ZoneId(mapping.MappingItemId.Guid);
                if (idMappings.OldNewZones.ContainsKey(zoneId))
                {
                    newMappingId = new FunctionConnectionPointMappingItemId(idMappings.OldNewZones[zoneId].Guid);
                }
            }

            var copy = mapping with
            {
                InstanceId = newFuncInstId,
                MappingItemId = newMappingId
            };
            newMappings.Add(copy);
        }

        return newMappings;
    }

    /// <summary>
    /// Methode zum Kopieren der FunctionCompositionInstance.
    /// </summary>
    /// <param name="original">originale Collection.</param>
    /// <returns>neue Collection.</returns>
    private static FunctionCompositionInstanceCollectionDto CopyFunctionCompositionInstances(
        FunctionCompositionInstanceCollectionDto original)
    {
        // The composition instance list of the copy always starts empty. Only the collection id
        // and the other record fields come from the original.
        var newFuncCompInst = new List<FunctionCompositionInstanceDto>();
        return original with
        {
            Id = new FunctionCompositionInstanceCollectionId(Guid.NewGuid()),
            Instances = newFuncCompInst
        };
    }

    /// <summary>
    /// Methode zum Kopieren der Diagram.
    /// </summary>
    /// <param name="original">originales Diagram.</param>
    /// <param name="idMappings">IdMapping Objekt.</param>
    /// <returns>kopiertes Diagram.</returns>
    private static LogicDiagramDto CopyDiagram(LogicDiagramDto original, SequenceIdMappingOldNew idMappings)
    {
        var steps = CopyDiagramSteps(original, idMappings);
        var connection = CopyDiagramConnections(original, idMappings);
        var comments = CopyDiagramComments(original);
        var diagram = original with
        {
            Id = new LogicDiagramId(Guid.NewGuid()),
            Steps = steps,
            Connections = connection,
            Comments = comments
        };

        return diagram;
    }

    /// <summary>
    /// Methode zum Kopieren der DiagramComments.
    /// </summary>
    /// <param name="original">orginales Diagram.</param>
    /// <returns>Liste mit Kopie von den Diagram Kommentaren.</returns>
    private static List<LogicDiagramCommentDto> CopyDiagramComments(LogicDiagramDto original)
    {
        var newComments = new List<LogicDiagramCommentDto>();
        foreach (var comment in original.Comments)
        {
            var copy = comment with
            {
                Id = new LogicDiagramCommentId(Guid.NewGuid()),
                Name = comment.Name
            };

            newComments.Add(copy);
        }

        return newComments;
    }

    /// <summary>
    /// Metehode zu Kopieren der DiagramConnections.
    /// </summary>
    /// <param name="original">originales Diagram.</param>
    /// <param name="idMappings">IdMapping Objekt.</param>
    /// <returns>Liste mit Kopie von den Diagram Connections Elementen.</returns>
    private static List<LogicDiagramConnectionDto> CopyDiagramConnections(LogicDiagramDto original, SequenceIdMappingOldNew idMappings)
    {
        var newConnections = new List<LogicDiagramConnectionDto>();
        foreach (var connection in original.Connections)
        {
            var copy = connection with
            {
                Id = new LogicDiagramConnectionId(Guid.NewGuid()),
                Name = connection.Name,
                Source = idMappings.GetId(connection.Source),
                Target = idMappings.GetId(connection.Target)
            };
            newConnections.Add(copy);
        }

        return newConnections;
    }

    /// <summary>
    /// Methode zum Kopieren der Diagram Steps.
    /// </summary>
    /// <param name="original">orginal Diagram.</param>
    /// <param name="idMappings">IdMapping Objekt.</param>
    /// <returns>Liste mit Kopie von den Diagram Step-Elementen.</returns>
    private static List<LogicDiagramStepDto> CopyDiagramSteps(LogicDiagramDto original, SequenceIdMappingOldNew idMappings)
    {
        var newSteps = new List<LogicDiagramStepDto>();
        foreach (var step in original.Steps)
        {
            var copy = step with
            {
                Id = idMappings.GetId(step.Id).Value,
                Name = step.Name,
                StepId = idMappings.GetId(step.StepId),
                MappedStepId = idMappings.GetId(step.MappedStepId)
            };

            newSteps.Add(copy);
        }

        return newSteps;
    }

    /// <summary>
    /// Methode zum Kopieren der CmzCollection.
    /// </summary>
    /// <param name="original">orginale Collection.</param>
    /// <param name="mapping">idMapping Objekt.</param>
    /// <returns>Kopie von der <paramref name="original"/> CmzCollection.</returns>
    private static CmzCollectionDto CopyCmzs(CmzCollectionDto original, ItemMapper mapping)
    {
        var newCmzs = new List<CmzDto>();
        foreach (var cmz in original.Cmzs)
        {
            var item = cmz with
            {
                Id = mapping.GetId(cmz.Id),
                Name = CopyName(cmz.Name)
            };
            newCmzs.Add(item);
        }

        return original with
        {
            Id = new CmzCollectionId(Guid.NewGuid()),
            Cmzs = newCmzs
        };
    }

    /// <summary>
    /// Methode zum kopieren der StepCollection und der LogicDiagram.
    /// </summary>
    /// <param name="stepCollection">orginale Step Collection.</param>
    /// <param name="logicDiagram">orginale LogicDiagram.</param>
    /// <param name="idMappings">IdMapping Objekt.</param>
    /// <returns>Kopie von der Logik.</returns>
    private static SequenceLogic CopyLogic(StepCollectionDto stepCollection, LogicDiagramDto logicDiagram, SequenceIdMappingOldNew idMappings)
    {
        // The diagram is copied with the same mapping as the steps, so diagram steps, steps and
        // relations keep matching new ids.
        var diagram = CopyDiagram(logicDiagram, idMappings);

        var steps = new List<StepDto>();
        foreach (var item in stepCollection.Steps)
        {
            var copy = CopyStep(item, idMappings);
            steps.Add(copy);
        }

        var relations = new List<StepDiagramRelationDto>();
        foreach (var item in stepCollection.DiagramRelations)
        {
            var copy = CopyRelation(item, idMappings);
            relations.Add(copy);
        }

        var stepCol = stepCollection with
        {
            Id = new StepCollectionId(Guid.NewGuid()),
            Name = CopyName(stepCollection.Name),
            Steps = steps,
            DiagramRelations = relations
        };
        return new SequenceLogic() { Steps = stepCol, Diagram = diagram };
    }

    /// <summary>
    /// Methode zum kopieren der StepDiagramRelationDto.
    /// </summary>
    /// <param name="original">orginales Objekt.</param>
    /// <param name="mapping">idMapping Objekt.</param>
    /// <returns>Kopie.</returns>
    private static StepDiagramRelationDto CopyRelation(StepDiagramRelationDto original, SequenceIdMappingOldNew mapping)
    {
        var item = original with
        {
            StepId = mapping.GetId(original.StepId),
            DiagramStepId = mapping.GetId(original.DiagramStepId).Value
        };

        return item;
    }

    /// <summary>
    /// Methode zum kopieren der Steps.
    /// </summary>
    /// <param name="original">orginal Step.</param>
    /// <param name="mapping">IdMapping Objekt.</param>
    /// <returns>Kopie.</returns>
    private static StepDto CopyStep(StepDto original, SequenceIdMappingOldNew mapping)
    {
        var stepId = mapping.GetId(original.Id);
        var step = original with
        {
            Id = stepId,
            Group = mapping.GetId(original.Group),
            SpecificInfo = CopyStepSpecific(original.SpecificInfo, mapping)
        };
        return step;
    }

    /// <summary>
    /// Methode zum Kopieren der StepSpecificInfos.
    /// </summary>
    /// <param name="specificInfo">orginal specific Infos.</param>
    /// <param name="idMappings">IdMapping Objekt.</param>
    /// <returns>Kopie.</returns>
    private static StepSpecificInfoDto CopyStepSpecific(StepSpecificInfoDto specificInfo, SequenceIdMappingOldNew idMappings)
    {
        // A new specific info is built from the original, with the step id and every zone, step
        // and parameter reference run through the mapping. A reference type added later has to be
        // added here too, or it will still point to the original.
        var stepSpecificInfo = new StepSpecificInfoDto(
            idMappings.GetId(specificInfo.StepId), specificInfo.StepType, specificInfo)
        {
            TimerZone = idMappings.GetId(specificInfo.TimerZone),
            ZoneDecisionPath1 = idMappings.GetId(specificInfo.ZoneDecisionPath1),
            ZoneDecisionPath1Inv = idMappings.GetId(specificInfo.ZoneDecisionPath1Inv),
            ZoneDecisionPath2 = idMappings.GetId(specificInfo.ZoneDecisionPath2),
            ZoneDecisionPath2Inv = idMappings.GetId(specificInfo.ZoneDecisionPath2Inv),
            ZoneDecisionXor = idMappings.GetId(specificInfo.ZoneDecisionXor),
            ZoneCrossSequenceSenderGetter = idMappings.GetId(specificInfo.ZoneCrossSequenceSenderGetter),
            ZoneCrossSequenceSenderSetter = idMappings.GetId(specificInfo.ZoneCrossSequenceSenderSetter),
            ZoneCrossSequenceReceiverGetter = idMappings.GetId(specificInfo.ZoneCrossSequenceReceiverGetter),
            ZoneCrossSequenceReceiverSetter = idMappings.GetId(specificInfo.ZoneCrossSequenceReceiverSetter),
            JumpDestination = idMappings.GetId(specificInfo.JumpDestination),
            JumpConditionalMainStep = idMappings.GetId(specificInfo.JumpConditionalMainStep),
            LoopingStep = idMappings.GetId(specificInfo.LoopingStep),
            Mapped = idMappings.GetId(specificInfo.Mapped),
            CrossSequenceConnectedReceiver = idMappings.GetId(specificInfo.CrossSequenceConnectedReceiver),
            TimerParameter = idMappings.GetId(specificInfo.TimerParameter)
        };

        return stepSpecificInfo;
    }

    /// <summary>
    /// Methode zum Kopieren der ZoneCollection.
    /// </summary>
    /// <param name="original">orginal ZoneCollectionDto.</param>
    /// <param name="mapping">IndMapping Objekt aus der Sequenz.</param>
    /// <returns>kopierte neue ZoneCollection.</returns>
    private static ZoneCollectionDto CopyZones(ZoneCollectionDto original, SequenceIdMappingOldNew mapping)
    {
        var newZones = new List<ZoneDto>();
        foreach (var zone in original.Zones)
        {
            var item = zone with
            {
                Id = mapping.GetId(zone.Id),
                Group = mapping.GetId(zone.Group),
                SpecificInfo = CopySpecific(zone.SpecificInfo, mapping)
            };

            newZones.Add(item);
        }

        return original with
        {
            Id = new ZoneCollectionId(Guid.NewGuid()),
            Zones = newZones
        };
    }

    /// <summary>
    /// Methode zum Kopieren der ZoneSpecificInfoDto.
    /// </summary>
    /// <param name="original">Object zum kopieren.</param>
    /// <param name="mapping">idMapping Objekt.</param>
    /// <returns>kopiertes Objekt.</returns>
    private static ZoneSpecificInfoDto CopySpecific(ZoneSpecificInfoDto original, SequenceIdMappingOldNew mapping)
    {
        // Same approach as for steps: every parameter, parameter list and zone reference the zone
        // holds is remapped. A reference not listed here keeps its original id.
        var zoneSpecificInfo = new ZoneSpecificInfoDto(
            mapping.GetId(original.ZoneId), original.ZoneType, original)
        {
            InputAnalogSetpointParameter = mapping.GetId(original.InputAnalogSetpointParameter),
            InputParameter = mapping.GetId(original.InputParameter),
            InputParameterList = mapping.GetId(original.InputParameterList),
            WindowParameterUpperLimit = mapping.GetId(original.WindowParameterUpperLimit),
            WindowParameterLowerLimit = mapping.GetId(original.WindowParameterLowerLimit),
            OutputDistribution = mapping.GetId(original.OutputDistribution),
            OutputAnalogSetpointParameter = mapping.GetId(original.OutputAnalogSetpointParameter),
            OutputParameter = mapping.GetId(original.OutputParameter),
            OutputParameterList = mapping.GetId(original.OutputParameterList),
            ZoneMapped = mapping.GetId(original.ZoneMapped),
        };

        return zoneSpecificInfo;
    }

    /// <summary>
    /// Methode zum Kopieren der ZoneOperandDto.
    /// </summary>
    /// <param name="collection">orginal Collection.</param>
    /// <param name="mapping">idMapping Objekt.</param>
    /// <returns>Kopierte Collection.</returns>
    private static ZoneOperandCollectionDto CopyOperands(ZoneOperandCollectionDto collection, SequenceIdMappingOldNew mapping)
    {
        var operands = new List<ZoneOperandDto>();
        foreach (var original in collection.Operands)
        {
            operands.Add(Copy(original, mapping));
        }

        var newCollection = collection with
        {
            Id = new ZoneOperandCollectionId(Guid.NewGuid()),
            Operands = operands
        };

        return newCollection;
    }

    /// <summary>
    /// Methode zum Kopieren der einzelnen ZoneOperands.
    /// </summary>
    /// <param name="item">orginales Objekt.</param>
    /// <param name="mapping">idMapping Objekt.</param>
    /// <returns>kopiertes Objekt.</returns>
    private static ZoneOperandDto Copy(ZoneOperandDto item, SequenceIdMappingOldNew mapping)
    {
        // An operand gets a fresh id of its own, but its zone and step references go through the
        // mapping so they point into the copy.
        var copy = item with { Id = new ZoneOperandId(Guid.NewGuid()), ZoneId = mapping.GetId(item.ZoneId), StepId = mapping.GetId(item.StepId) };
        return copy;
    }

    /// <summary>
    /// Methode zum Kopieren der Notes.
    /// </summary>
    /// <param name="notes">orginal Notes.</param>
    /// <returns>kopierte Notes.</returns>
    private static List<NotesDto> CopyNotes(List<NotesDto> notes)
    {
        var newNotes = new List<NotesDto>();
        foreach (var note in notes)
        {
            newNotes.Add(CopyNote(note));
        }

        return newNotes;
    }

    /// <summary>
    /// Methode zum Kopieren der einzelnen Notes.
    /// </summary>
    /// <param name="item">orginale Note.</param>
    /// <returns>kopierte Note.</returns>
    private static NotesDto CopyNote(NotesDto item)
    {
        // A note keeps all its content; only its id changes.
        var copy = item with { Id = new NotesId(Guid.NewGuid()) };
        return copy;
    }

    /// <summary>
    /// Methode zum Kopieren der SequenzInfo.
    /// </summary>
    /// <param name="sequenceInfo"> Orginales SequenceInfoDto.</param>
    /// <param name="id">SequenceId.</param>
    /// <returns>Kopie von der <paramref name="sequenceInfo"/>.</returns>
    private static SequenceInfoDto Copy(SequenceInfoDto sequenceInfo, SequenceId id)
    {
        // Unlike the sequence copy, the name stays unchanged here.
        var newSeqInfo = sequenceInfo with
        {
            Id = id,
            LastUpdateDateAsString = DateTimeOffset.Now.ToString("O"),
            Name = sequenceInfo.Name
        };
        return newSeqInfo;
    }

    /// <summary>
    /// Methode zum Kopieren der ParameterCollection.
    /// </summary>
    /// <param name="collection">orginal Parameter Collection.</param>
    /// <param name="oldNewParameterParent">Mapping der alten zu neuen ParameterIds.</param>
    /// <returns>kopierte Collection.</returns>
    private static List<ParameterCollectionDto> CopyParameters(List<ParameterCollectionDto> collection, Dictionary<ParameterId, ParameterId> oldNewParameterParent)
    {
        var result = new List<ParameterCollectionDto>();
        foreach (var param in collection)
        {
            var copy = CopyParameters(param, oldNewParameterParent);
            result.Add(copy);
        }

        return result;
    }

    /// <summary>
    /// Methode zum Kopieren der einzelnen ParameterCollection.
    /// </summary>
    /// <param name="original">orginale ParameterCollection.</param>
    /// <param name="oldNewParameterParent">Mapping der alten zu neuen ParameterIds.</param>
    /// <returns>kopierte Parameter.</returns>
    private static ParameterCollectionDto CopyParameters(ParameterCollectionDto original, Dictionary<ParameterId, ParameterId> oldNewParameterParent)
    {
        var newParameter = new List<ParameterDto>();
        foreach (var param in original.Parameters)
        {
            var item = param with
            {
                Id = oldNewParameterParent[param.Id],
                Name = CopyName(param.Name)
            };
            newParameter.Add(item);
        }

        return original with
        {
            Id = new ParameterCollectionId(Guid.NewGuid()),
            Parameters = newParameter
        };
    }

    /// <summary>
    /// Methode zum Kopieren der ParameterCollection die im Schritt drin liegen.
    /// </summary>
    /// <param name="original">orginal ParameterCollection.</param>
    /// <param name="mapping">IdMapping Objekt.</param>
    /// <returns>kopierte ParameterCollection.</returns>
    private static ParameterCollectionDto CopyParameters(ParameterCollectionDto original, SequenceIdMappingOldNew mapping)
    {
        var newParameter = new List<ParameterDto>();
        foreach (var param in original.Parameters)
        {
            var item = param with
            {
                Id = mapping.GetId(param.Id),
                Name = CopyName(param.Name),
                Group = mapping.GetId(param.Group)
            };
            newParameter.Add(item);
        }

        return original with
        {
            Id = new ParameterCollectionId(Guid.NewGuid()),
            Parameters = newParameter
        };
    }

    /// <summary>
    /// Methode zum Kopieren der ParameterListCollection.
    /// </summary>
    /// <param name="original">orginale ParameterListCollection.</param>
    /// <param name="mapping">IdMapping Objekt.</param>
    /// <returns>kopierte ParameterLisCollection.</returns>
    private static ParameterListCollectionDto CopyParameterList(ParameterListCollectionDto original, SequenceIdMappingOldNew mapping)
    {
        var newParameterLists = new List<ParameterListDto>();
        foreach (var paramList in original.ParameterLists)
        {
            var item = paramList with
            {
                Id = mapping.GetId(paramList.Id),
                Name = CopyName(paramList.Name)
            };
            newParameterLists.Add(item);
        }

        return original with
        {
            Id = new ParameterListCollectionId(Guid.NewGuid()),
            ParameterLists = newParameterLists
        };
    }

    /// <summary>
    /// Name der Kopie erstellen.
    /// </summary>
    /// <param name="name">original Name.</param>
    /// <returns>Der Name mit 'origName + _Copy'.</returns>
    private static string CopyName(string name)
    {
        // Appends to whatever is passed in. Copying a copy gives "Name_Copy_Copy", and an empty
        // name becomes "_Copy".
        return name + "_Copy";
    }
}
