namespace GarreZa.Windows;

/// <summary>
/// The ids of the standard dialog buttons that <see cref="ContainerWindowConfig"/> adds.
/// </summary>
public static class WellKnownUiActionEvents
{
    public static UiActionId ButtonOkClicked { get; } = new(Guid.Parse("6F0B2D8E-1C3A-4D5B-9E7F-0A1B2C3D4E01"));
    public static UiActionId ButtonCancelClicked { get; } = new(Guid.Parse("6F0B2D8E-1C3A-4D5B-9E7F-0A1B2C3D4E02"));
    public static UiActionId ButtonYesClicked { get; } = new(Guid.Parse("6F0B2D8E-1C3A-4D5B-9E7F-0A1B2C3D4E03"));
    public static UiActionId ButtonNoClicked { get; } = new(Guid.Parse("6F0B2D8E-1C3A-4D5B-9E7F-0A1B2C3D4E04"));
}
