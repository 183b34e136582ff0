/*
 * Converts a step collection between the DTO and the file storage entity, in both directions. A
 * collection carries two lists, steps and step-to-diagram relations, and each step carries its own
 * list of step-specific infos. Every top-level Map therefore fans out through list overloads that
 * call the matching single-item Map per element and preserve order. The compiler picks the
 * overload from the argument's element type, which is why every helper can share the name Map.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

internal static class StepMapper
{
    /// <summary>
    /// Steps and relations are mapped independently. A relation only holds step ids, and nothing
    /// here checks that those ids exist in Steps.
    /// </summary>
    internal static StepCollectionEntity Map(StepCollectionDto from)
    {
        return new StepCollectionEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            Steps = Map(from.Steps),
            DiagramRelations = Map(from.DiagramRelations),
        };
    }

    /// <summary>
    /// An empty relation list gives an empty list, and a null one throws at the foreach.
    /// </summary>
    private static List<StepDiagramRelationEntity> Map(IEnumerable<StepDiagramRelationDto> listFrom)
    {
        var list = new List<StepDiagramRelationEntity>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }
    
    private static StepDiagramRelationEntity Map(StepDiagramRelationDto from)
    {
        return new StepDiagramRelationEntity
        {
            StepId = from.StepId,
            DiagramStepId = from.DiagramStepId,
        };
    }
    /// <summary>
    /// This overload is called once per step with that step's SpecificInfo, so each info stays
    /// attached to the step it came from.
    /// </summary>
    private static List<StepSpecificInfoEntity> Map(IEnumerable<StepSpecificInfoDto> listFrom)
    {
        var list = new List<StepSpecificInfoEntity>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }

    /// <summary>
    /// StepId and StepType go in as constructor arguments and everything else through the
    /// initializer. The reverse Map below uses the same split, and a field copied in only one of
    /// them is dropped on reload.
    /// </summary>
    private static StepSpecificInfoEntity Map(StepSpecificInfoDto from)
    {
        return new StepSpecificInfoEntity(from.StepId, from.StepType)
        {
            SystemStepType = from.SystemStepType,
            TimerName = from.TimerName,
            TimerValue = from.TimerValue,
            IsConditionalJumpGroup = from.IsConditionalJumpGroup,
            TimerZone = from.TimerZone,
            ZoneDecisionPath1 = from.ZoneDecisionPath1, 
            ZoneDecisionPath1Inv = from.ZoneDecisionPath1Inv,
            ZoneDecisionPath2 = from.ZoneDecisionPath2, 
            ZoneDecisionPath2Inv = from.ZoneDecisionPath2Inv, 
            ZoneDecisionXor = from.ZoneDecisionXor,
            ZoneCrossSequenceSenderGetter = from.ZoneCrossSequenceSenderGetter,
            ZoneCrossSequenceSenderSetter = from.ZoneCrossSequenceSenderSetter,
            ZoneCrossSequenceReceiverGetter = from.ZoneCrossSequenceReceiverGetter,
            ZoneCrossSequenceReceiverSetter = from.ZoneCrossSequenceReceiverSetter,
            JumpDestination = from.JumpDestination,
            JumpConditionalMainStep = from.JumpConditionalMainStep,
            LoopingStep = from.LoopingStep,
            LoopingIterations = from.LoopingIterations,
            Mapped = from.Mapped,
            CrossSequenceConnectedReceiver = from.CrossSequenceConnectedReceiver,
            TimerParameter = from.TimerParameter
        };
    }
    
    /// <summary>
    /// Each step converts its own nested infos inside the single-item Map, so the returned list
    /// holds fully converted steps.
    /// </summary>
    private static List<StepEntity> Map(IEnumerable<StepDto> listFrom)
    {
        var list = new List<StepEntity>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }
    
    /// <summary>
    /// SpecificInfo goes through the nested list overload, so each step's infos become new entity
    /// objects in the same order.
    /// </summary>
    private static StepEntity Map(StepDto from)
    {
        return new StepEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            Group = from.Group,
            HmiDisplayText = from.HmiDisplayText,
            PlcStepTimeoutMs = from.PlcStepTimeoutMs,
            PlcStepTimeoutAdditionalMs = from.PlcStepTimeoutAdditionalMs,
            PlcStepTimeoutDisable = from.PlcStepTimeoutDisable,
            PlcEndOfCycle = from.PlcEndOfCycle,
            ShowIndication = from.ShowIndication,
            IsStartShape = from.IsStartShape,
            SpecificInfo = Map(from.SpecificInfo),
        };
    }

    /// <summary>
    /// The name goes to the DTO constructor. Steps is converted through the List overload and
    /// relations through the IEnumerable one.
    /// </summary>
    internal static StepCollectionDto Map(StepCollectionEntity from)
    {
        return new StepCollectionDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Steps = Map(from.Steps),
            DiagramRelations = Map(from.DiagramRelations)
        };
    }
    
    private static List<StepDiagramRelationDto> Map(IEnumerable<StepDiagramRelationEntity> listFrom)
    {
        var list = new List<StepDiagramRelationDto>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }

    private static StepDiagramRelationDto Map(StepDiagramRelationEntity from)
    {
        // No name is read from the entity, so every relation DTO gets the same fixed text as its
        // constructor argument.
        return new StepDiagramRelationDto("Step Relation")
        {
            StepId = from.StepId,
            DiagramStepId = from.DiagramStepId,
        };
    }
    
    private static List<StepSpecificInfoDto> Map(IEnumerable<StepSpecificInfoEntity> listFrom)
    {
        var list = new List<StepSpecificInfoDto>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }

    private static StepSpecificInfoDto Map(StepSpecificInfoEntity from)
    {
        // This Map lists the same fields in the same order as the DTO-to-entity copy, so adding a
        // step field means adding it in both places.
        return new StepSpecificInfoDto(from.StepId, from.StepType)
        {
            SystemStepType = from.SystemStepType,
            TimerName = from.TimerName,
            TimerValue = from.TimerValue,
            IsConditionalJumpGroup = from.IsConditionalJumpGroup,
            TimerZone = from.TimerZone,
            ZoneDecisionPath1 = from.ZoneDecisionPath1, 
            ZoneDecisionPath1Inv = from.ZoneDecisionPath1Inv,
            ZoneDecisionPath2 = from.ZoneDecisionPath2, 
            ZoneDecisionPath2Inv = from.ZoneDecisionPath2Inv, 
            ZoneDecisionXor = from.ZoneDecisionXor,
            ZoneCrossSequenceSenderGetter = from.ZoneCrossSequenceSenderGetter,
            ZoneCrossSequenceSenderSetter = from.ZoneCrossSequenceSenderSetter,
            ZoneCrossSequenceReceiverGetter = from.ZoneCrossSequenceReceiverGetter,
            ZoneCrossSequenceReceiverSetter = from.ZoneCrossSequenceReceiverSetter,
            JumpDestination = from.JumpDestination,
            JumpConditionalMainStep = from.JumpConditionalMainStep,
            LoopingStep = from.LoopingStep,
            LoopingIterations = from.LoopingIterations,
            Mapped = from.Mapped,
            CrossSequenceConnectedReceiver = from.CrossSequenceConnectedReceiver,
            TimerParameter = from.TimerParameter
        };
    }
    
    private static List<StepDto> Map(List<StepEntity> listFrom)
    {
        var list = new List<StepDto>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }
    
    /// <summary>
    /// SpecificInfo is passed to the entity-to-DTO list overload, so a stored step whose
    /// SpecificInfo is null throws here during the foreach.
    /// </summary>
    private static StepDto Map(StepEntity from)
    {
        return new StepDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Group = from.Group,
            HmiDisplayText = from.HmiDisplayText,
            PlcStepTimeoutMs = from.PlcStepTimeoutMs,
            PlcStepTimeoutAdditionalMs = from.PlcStepTimeoutAdditionalMs,
            PlcStepTimeoutDisable = from.PlcStepTimeoutDisable,
            PlcEndOfCycle = from.PlcEndOfCycle,
            ShowIndication = from.ShowIndication,
            IsStartShape = from.IsStartShape,
            SpecificInfo = Map(from.SpecificInfo),
        };
    }
}
