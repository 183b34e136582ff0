namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownConstants;

/// <summary>Element heights in pixels shared by the pages.</summary>
public static class WellKnownStyleConstants
{
    public const int MediumElementHeight = 40;
    public const int LargeElementHeight = 60;
}
