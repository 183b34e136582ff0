namespace Calsavex.Shared.Dto;

/// <summary>
/// Marks a DTO and gives the name it is stored under. A plain marker: nothing reads it at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class DataTransferObjectAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}
