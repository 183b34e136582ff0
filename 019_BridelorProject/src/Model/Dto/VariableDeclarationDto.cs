/*
 * Record for one declared variable: each construction draws a fresh Guid for the Id, while a
 * with-expression copy keeps it. The PLC data type defaults to BYTE, and the description and
 * derived name start empty.
 */
using Bridelor.Project.Model.Ids;
using Bridelor.Project.Model.Types;

namespace Bridelor.Project.Model.Dto;

/// <summary>
/// One variable of a function struct (see <see cref="Storage.File.VariableDeclarationEntity"/>).
/// </summary>
public sealed record VariableDeclarationDto(string name)
{
    public VariableDeclarationId Id { get; init; } = new(Guid.NewGuid());

    public string Name { get; init; } = name;

    public string Description { get; init; } = string.Empty;

    public FunctionConnectionDataTypes PLCDataType { get; init; } = FunctionConnectionDataTypes.BYTE;

    public string DerivedName { get; init; } = string.Empty;
}
