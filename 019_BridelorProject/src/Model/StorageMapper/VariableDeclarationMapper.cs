/*
 * Converts variable declarations between DTOs and file storage entities, either one at a time or
 * as whole lists. Each list overload walks its input in order and maps every element through the
 * single-item Map.
 */
using Bridelor.Project.Model.Dto;
using Bridelor.Project.Model.Storage.File;

namespace Bridelor.Project.Model.StorageMapper;

internal static class VariableDeclarationMapper
{
    /// <summary>
    /// The list overloads differ only in element type, with an IReadOnlyList of DTOs going to
    /// storage and a List of entities coming back, so the argument type picks the direction.
    /// </summary>
    public static List<VariableDeclarationEntity> Map(IReadOnlyList<VariableDeclarationDto> listFrom)
    {
        var list = new List<VariableDeclarationEntity>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }
    internal static VariableDeclarationEntity Map(VariableDeclarationDto from)
    {
        return new VariableDeclarationEntity
        {
            Id = from.Id,
            Name = from.Name,
            Description = from.Description,
            PLCDataType = from.PLCDataType,
            DerivedName = from.DerivedName
        };
    }

    internal static IReadOnlyList<VariableDeclarationDto> Map(List<VariableDeclarationEntity> listFrom)
    {
        var list = new List<VariableDeclarationDto>();
        foreach (var element in listFrom)
        {
            list.Add(Map(element));
        }

        return list;
    }
    
    /// <summary>
    /// Outside this class, stored declarations can only be converted through the list overload
    /// above.
    /// </summary>
    private static VariableDeclarationDto Map(VariableDeclarationEntity from)
    {
        return new VariableDeclarationDto(from.Name)
        {
            Id = from.Id,
            Description = from.Description,
            PLCDataType = from.PLCDataType,
            DerivedName = from.DerivedName
        };
    }
}
