/*
 * Converts zone operand collections between the DTO and storage entity forms in both directions,
 * copying Id, ZoneId, StepId and OperandValue for each operand and keeping list order. As in the
 * zone mapper, overloads of Map are told apart by parameter type: IEnumerable of DTOs for saving
 * and List of entities for loading.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

internal static class ZoneOperandMapper
{
    internal static ZoneOperandCollectionEntity Map(ZoneOperandCollectionDto from)
    {
        return new ZoneOperandCollectionEntity
        {
            Id       = from.Id,
            Name     = from.Name,
            Operands = Map(from.Operands)
        };
    }

    private static List<ZoneOperandEntity> Map(IEnumerable<ZoneOperandDto> listFrom)
    {
        var listDto = new List<ZoneOperandEntity>();
        foreach (var dto in listFrom)
        {
            listDto.Add(Map(dto));
        }

        return listDto;
    }
    
    private static ZoneOperandEntity Map(ZoneOperandDto from)
    {
        var dto = new ZoneOperandEntity
        {
            Id           = from.Id,
            ZoneId       = from.ZoneId,
            StepId       = from.StepId,
            OperandValue = from.OperandValue
        };
        
        return dto;
    }
    
    internal static ZoneOperandCollectionDto Map(ZoneOperandCollectionEntity from)
    {
        // The initializer runs after the constructor, so Name ends up as the stored name whatever
        // the fixed constructor text set.
        return new ZoneOperandCollectionDto("Zone Operand")
        {
            Id       = from.Id,
            Name     = from.Name,
            Operands = Map(from.Operands)
        };
    }
    
    private static List<ZoneOperandDto> Map(List<ZoneOperandEntity> listFrom)
    {
        var listDto = new List<ZoneOperandDto>();
        foreach (var dto in listFrom)
        {
            listDto.Add(Map(dto));
        }

        return listDto;
    }
    
    private static ZoneOperandDto Map(ZoneOperandEntity from)
    {
        // The entity has no name of its own, so every loaded operand gets the same fixed
        // constructor text.
        var dto = new ZoneOperandDto("Zone Operand")
        {
            Id           = from.Id,
            ZoneId       = from.ZoneId,
            StepId       = from.StepId,
            OperandValue = from.OperandValue
        };
        
        return dto;
    }
}
