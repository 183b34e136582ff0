namespace GarreZaStyling.Service;

/// <summary>
/// The colour theme of the studio.
/// </summary>
public enum Theme
{
    Dark,
    Light
}
