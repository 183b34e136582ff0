namespace GarreZaStyling.Resources;

/// <summary>
/// The resources <see cref="Service.IStudioStyleService"/> gives.
/// </summary>
public enum StudioResourceKeys
{
    Ready,
    WhiteTriangleLeft,
    RedTriangleRight,
    CyanArrowLeftAndRight,
    YellowSquare
}
