/*
 * Converts a logic diagram between its DTO form and its storage entity form, in both directions,
 * by copying each field and mapping the nested steps, connections and comments item by item. Each
 * public Map builds the top-level object and hands each child collection to a private list
 * overload, which the compiler picks by element type, and that overload calls a private per-item
 * Map. The DTO-to-entity list overloads turn a null collection into an empty list, while the
 * entity-to-DTO ones enumerate the lists directly. Missing connection endpoints are stored as ids
 * built from Guid.Empty and read back as null.
 */
using System;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.StorageMapper;
using Bridelor.Project.Model.Storage.File;
using System.Collections.Generic;

namespace Bridelor.Project.Model.StorageMapper;

/// <summary>
/// Contains an extension methods for mapping a Storage DTO Model to its attached Storage File entity equivalent.
/// </summary>
public static class LogicDiagramDtoMapping
{
    /// <summary>
    /// Entry point for writing: builds a new entity and fills its three child lists through the
    /// private list overloads, so the entity never gets a null list even when the DTO has one.
    /// </summary>
    public static LogicDiagramEntity Map(this LogicDiagramDto dto)
    {
        return new LogicDiagramEntity
        {
            Id = dto.Id,
            Name = dto.Name,
            Description = dto.Description,
            Connections = Map(dto.Connections),
            Steps = Map(dto.Steps),
            Comments = Map(dto.Comments),
            ComponentSpecificLayout = dto.ComponentSpecificLayout
        };
    }

    private static List<LogicDiagramStepEntity> Map(IEnumerable<LogicDiagramStepDto> dtos)
    {
        var ret = new List<LogicDiagramStepEntity>();

        // A null step collection yields an empty list instead of an exception, so a DTO with no
        // steps still maps.
        if (dtos != null)
        {

            foreach (var dto in dtos)
            {
                // Resolves to the single-step overload because dto is a LogicDiagramStepDto; steps
                // keep their source order.
                ret.Add(Map(dto));
            }
        }

        return ret;
    }

    /// <summary>
    /// Name is set by property here, whereas the reverse mapping passes it through the DTO
    /// constructor.
    /// </summary>
    private static LogicDiagramStepEntity Map(this LogicDiagramStepDto from)
    {
        return new LogicDiagramStepEntity
        {
            Id = from.Id,
            StepId = from.StepId,
            MappedStepId = from.MappedStepId,
            StepType = from.StepType,
            IsEoc = from.IsEoc,
            Name = from.Name,
            Description = from.Description,
            HmiDisplayText = from.HmiDisplayText,
            Geometry = from.Geometry,
            DiagramPositionX = from.DiagramPositionX,
            DiagramPositionY = from.DiagramPositionY,
            SizeX = from.SizeX,
            SizeY = from.SizeY,
            Lane = from.Lane
        };
    }

    private static List<LogicDiagramConnectionEntity> Map(IEnumerable<LogicDiagramConnectionDto> dtos)
    {
        var ret = new List<LogicDiagramConnectionEntity>();

        if (dtos != null)
        {

            foreach (var dto in dtos)
            {
                ret.Add(Map(dto));
            }
        }

        return ret;
    }

    /// <summary>
    /// A null Source or Target on the DTO is stored as a LogicDiagramStepId built from Guid.Empty,
    /// so a connection with no Target is written with Target.Guid equal to Guid.Empty; the reverse
    /// mapping turns that back into null.
    /// </summary>
    private static LogicDiagramConnectionEntity Map(this LogicDiagramConnectionDto from)
    {
        return new LogicDiagramConnectionEntity
        {
            Name = from.Name,
            Id = from.Id,
            Type = from.Type,
            DiagramStartPointX = from.DiagramStartPointX,
            DiagramStartPointY = from.DiagramStartPointY,
            DiagramEndPointX = from.DiagramEndPointX,
            DiagramEndPointY = from.DiagramEndPointY,
            DiagramPositionX = from.DiagramPositionX,
            DiagramPositionY = from.DiagramPositionY,
            DiagramBezierStartPointX = from.DiagramBezierStartPointX,
            DiagramBezierStartPointY = from.DiagramBezierStartPointY,
            DiagramBezierEndPointX = from.DiagramBezierEndPointX,
            DiagramBezierEndPointY = from.DiagramBezierEndPointY,
            Source = from.Source ?? new LogicDiagramStepId(Guid.Empty),
            Target = from.Target ?? new LogicDiagramStepId(Guid.Empty),
            SourceConnectorPosition = from.SourceConnectorPosition,
            TargetConnectorPosition = from.TargetConnectorPosition
        };
    }

    private static List<LogicDiagramCommentEntity> Map(IEnumerable<LogicDiagramCommentDto> dtos)
    {
        var ret = new List<LogicDiagramCommentEntity>();

        if (dtos != null)
        {

            foreach (var dto in dtos)
            {
                ret.Add(Map(dto));
            }
        }

        return ret;
    }

    /// <summary>
    /// Only id, content, position and size are copied; no name travels with a comment.
    /// </summary>
    private static LogicDiagramCommentEntity Map(this LogicDiagramCommentDto from)
    {
        return new LogicDiagramCommentEntity
        {
            Id = from.Id,
            Content = from.Content,
            DiagramPositionX = from.DiagramPositionX,
            DiagramPositionY = from.DiagramPositionY,
            SizeX = from.SizeX,
            SizeY = from.SizeY,
        };
    }

    /// <summary>
    /// Entry point for reading: the diagram name goes through the DTO constructor and the child
    /// lists are rebuilt by the List-typed overloads below.
    /// </summary>
    public static LogicDiagramDto Map(this LogicDiagramEntity from)
    {
        return new LogicDiagramDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            Connections = Map(from.Connections),
            Steps = Map(from.Steps),
            Comments = Map(from.Comments),
            ComponentSpecificLayout = from.ComponentSpecificLayout
        };
    }

    /// <summary>
    /// Unlike the DTO-side overloads there is no null check, so the entity's Comments list must be
    /// non-null or the foreach throws a NullReferenceException; the same holds for the step and
    /// connection lists.
    /// </summary>
    private static List<LogicDiagramCommentDto> Map(List<LogicDiagramCommentEntity> entities)
    {
        var ret = new List<LogicDiagramCommentDto>();

        foreach (var entity in entities)
        {
            ret.Add(Map(entity));
        }

        return ret;
    }
    private static LogicDiagramCommentDto Map(this LogicDiagramCommentEntity from)
    {
        // Every comment DTO gets the same fixed constructor argument, since the entity stores no
        // name for comments.
        return new LogicDiagramCommentDto("Logic Diagram")
        {
            Id = from.Id,
            Content = from.Content,
            DiagramPositionX = from.DiagramPositionX,
            DiagramPositionY = from.DiagramPositionY,
            SizeX = from.SizeX,
            SizeY = from.SizeY,
        };
    }
    private static List<LogicDiagramStepDto> Map(List<LogicDiagramStepEntity> entities)
    {
        var ret = new List<LogicDiagramStepDto>();

        foreach (var entity in entities)
        {
            ret.Add(Map(entity));
        }

        return ret;
    }
    private static LogicDiagramStepDto Map(this LogicDiagramStepEntity from)
    {
        // The step name is passed to the constructor and so is not repeated in the initializer.
        return new LogicDiagramStepDto(from.Name)
        {
            Id = from.Id,
            StepId = from.StepId,
            MappedStepId = from.MappedStepId,
            StepType = from.StepType,
            IsEoc = from.IsEoc,
            Description = from.Description,
            HmiDisplayText = from.HmiDisplayText,
            Geometry = from.Geometry,
            DiagramPositionX = from.DiagramPositionX,
            DiagramPositionY = from.DiagramPositionY,
            SizeX = from.SizeX,
            SizeY = from.SizeY,
            Lane = from.Lane
        };
    }
    private static List<LogicDiagramConnectionDto> Map(List<LogicDiagramConnectionEntity> entities)
    {
        var ret = new List<LogicDiagramConnectionDto>();

        foreach (var entity in entities)
        {
            ret.Add(Map(entity));
        }

        return ret;
    }
    private static LogicDiagramConnectionDto Map(this LogicDiagramConnectionEntity from)
    {
        // An endpoint whose Guid is Guid.Empty becomes null, so a null endpoint written by the
        // DTO-to-entity mapping comes back as null; an id that really held Guid.Empty also comes
        // back as null. Source and Target must be non-null here, since .Guid is read without a
        // check.
        return new LogicDiagramConnectionDto(from.Name)
        {
            Id = from.Id,
            Type = from.Type,
            DiagramStartPointX = from.DiagramStartPointX,
            DiagramStartPointY = from.DiagramStartPointY,
            DiagramEndPointX = from.DiagramEndPointX,
            DiagramEndPointY = from.DiagramEndPointY,
            DiagramPositionX = from.DiagramPositionX,
            DiagramPositionY = from.DiagramPositionY,
            DiagramBezierStartPointX = from.DiagramBezierStartPointX,
            DiagramBezierStartPointY = from.DiagramBezierStartPointY,
            DiagramBezierEndPointX = from.DiagramBezierEndPointX,
            DiagramBezierEndPointY = from.DiagramBezierEndPointY,
            Source = from.Source.Guid == Guid.Empty ? null : from.Source,
            Target = from.Target.Guid == Guid.Empty ? null : from.Target,
            SourceConnectorPosition = from.SourceConnectorPosition,
            TargetConnectorPosition = from.TargetConnectorPosition
        };
    }
}
