/*
 * Converts between process value connection DTOs and grid rows in both directions, one at a time
 * or as lists. The target travels only as a bare Guid. The DTO-to-row direction wraps
 * TargetId.Guid in a new ItemSelection, and the row-to-DTO direction wraps SelectedItem.Id in a
 * new ProcessValueConnectionTargetId. The selection's DisplayText and IsEnabled are not carried,
 * so a mapped row keeps an empty DisplayText and IsEnabled true.
 */
using System.Collections.Generic;
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Ids;

namespace GarreZa.Features.ProcessValues.Model;

internal static class ProcessValueConnectionTableEntryMapper
{
    public static ProcessValueConnectionTableEntry Map(ProcessValueConnectionDto from)
    {
        var returnVal = new ItemSelection
        {
            Id = from.TargetId.Guid,
        };
        
        return new ProcessValueConnectionTableEntry
        {
            Id = from.Id,
            ConnectionType = from.ConnectionType,
            Description = from.Description,
            Name = from.Name,
            SelectedItem = returnVal,
        };
    }

    public static ProcessValueConnectionDto Map(ProcessValueConnectionTableEntry from)
    {
        // The name is passed through the DTO constructor, and the remaining values are set by the
        // initializer.
        return new ProcessValueConnectionDto(from.Name)
        {
            Id = from.Id,
            ConnectionType = from.ConnectionType,
            Description = from.Description,
            TargetId = new ProcessValueConnectionTargetId(from.SelectedItem.Id)
        };
    }
    
    /// <summary>
    /// The list keeps the input order, and an empty sequence gives an empty list.
    /// </summary>
    public static List<ProcessValueConnectionTableEntry>  Map(IEnumerable<ProcessValueConnectionDto> from)
    {
        var returnVal = new List<ProcessValueConnectionTableEntry>();

        foreach (var dto in from)
        {
            returnVal.Add(Map(dto));
        }

        return returnVal;
    }

    public static List<ProcessValueConnectionDto>  Map(IEnumerable<ProcessValueConnectionTableEntry> from)
    {
        var returnVal = new List<ProcessValueConnectionDto>();

        foreach (var table in from)
        {
            returnVal.Add(Map(table));
        }

        return returnVal;
    }
}
