namespace GarreZa.Features.Project.AddNewItem.Model;

/// <summary>
/// The kind of a solution or project that can be created.
/// </summary>
public readonly record struct AddNewItemTypeId(Guid Guid);

/// <summary>
/// An entry of the "add new item" list: its kind, name and description.
/// </summary>
public record AddNewItemEntry(AddNewItemTypeId Type, string Name, string Description);

/// <summary>
/// The templates a new solution is created from.
/// </summary>
internal static class WellKnownSolutionTypes
{
    public static readonly AddNewItemTypeId BridelorStandard = new(Guid.Parse("7C1E2A40-5B3D-4E7F-8A90-1B2C3D4E5F01"));

    public static readonly AddNewItemTypeId Library = new(Guid.Parse("7C1E2A40-5B3D-4E7F-8A90-1B2C3D4E5F02"));

    public static readonly IReadOnlyList<AddNewItemEntry> SolutionsList =
    [
        new(BridelorStandard, "Bridelor Standard", "A solution with a standard PLC project."),
        new(Library, "Function Library", "A solution with a function library project.")
    ];
}

/// <summary>
/// The projects that can be added to a solution.
/// </summary>
internal static class WellKnownProjectTypes
{
    public static readonly AddNewItemTypeId BridelorStandard = new(Guid.Parse("7C1E2A40-5B3D-4E7F-8A90-1B2C3D4E5F11"));

    public static readonly AddNewItemTypeId Library = new(Guid.Parse("7C1E2A40-5B3D-4E7F-8A90-1B2C3D4E5F12"));

    public static readonly IReadOnlyList<AddNewItemEntry> ProjectsList =
    [
        new(BridelorStandard, "Bridelor Standard", "A standard PLC project."),
        new(Library, "Function Library", "A function library project.")
    ];
}
