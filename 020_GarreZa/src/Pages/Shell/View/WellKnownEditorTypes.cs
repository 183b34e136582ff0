using GarreZa.Pages.EditorDocument;

namespace GarreZa.Pages.Shell.View;

/// <summary>
/// Represents the type identifiers and their GUIDs for all well-known editor types.
/// </summary>
internal static class WellKnownEditorTypes
{

    /// <summary>
    /// GetElementsByType matches on these values, so each editor type needs its own fixed GUID.
    /// </summary>
    public static EditorElementTypeId SolutionExplorer { get; } = new(Guid.Parse("4572dc56-dbd7-4063-9075-5bf52ec2cec5"));
    public static EditorElementTypeId PropertiesView { get; } = new(Guid.Parse("728e161c-9a79-4cc1-915c-af50e1c28b39"));
    public static EditorElementTypeId OutputView { get; } = new(Guid.Parse("f6dc7941-b19d-4e1e-9b46-be3c6215e0c2"));
}
