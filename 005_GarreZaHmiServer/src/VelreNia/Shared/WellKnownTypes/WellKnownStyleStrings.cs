namespace GarreZa.Hmi.Server.VelreNia.Shared.WellKnownTypes;

/// <summary>Numbered CSS colours of the panel designer.</summary>
public static class WellKnownColorCssStrings
{
    public const string Wellknown01DarkPink = "#AA336A";
    public const string Wellknown03DarkOrange = "darkorange";
    public const string Wellknown04DarkGray = "darkgray";
    public const string Wellknown06DarkRed = "darkred";
    public const string Wellknown08Silver = "silver";
    public const string Wellknown09Gray = "gray";
    public const string Wellknown17DarkBrown = "#5C4033";
    public const string Wellknown20DarkTurquoise = "darkturquoise";
    public const string Wellknown25DarkAquamarine = "#458B74";
    public const string Wellknown27DarkBlue = "darkblue";
    public const string Wellknown28Navy = "navy";
    public const string Wellknown33DarkGreen = "darkgreen";
    public const string Wellknown35Green = "green";
    public const string Wellknown36ForestGreen = "forestgreen";
    public const string Wellknown40Coral = "coral";
    public const string Wellknown41Wine = "#722F37";
}

/// <summary>Numbered CSS keywords of the panel designer: font families and border or outline styles.</summary>
public static class WellKnownStyles
{
    public const string Style01Monospace = "monospace";
    public const string Style04Outset = "outset";
    public const string Style06DoubleBorder = "double";
    public const string Style07Cursive = "cursive";
    public const string Style08DottedBorderOrButtonDotted = "dotted";
    public const string Style09RidgedBorderOrButtonOutlined = "ridge";
    /// <summary>CSS has no rounded border style; the line is solid.</summary>
    public const string Style10RoundedBorder = "solid";
}

/// <summary>Icons drawn as SVG content for an 18 by 18 view box.</summary>
public static class WellKnownIcons
{
    public static string GetSettingsIcon(string color) =>
        $"<circle cx=\"9\" cy=\"9\" r=\"3\" fill=\"none\" stroke=\"{color}\" stroke-width=\"2\"/>" +
        $"<path d=\"M9 1v3M9 14v3M1 9h3M14 9h3M3.3 3.3l2.1 2.1M12.6 12.6l2.1 2.1M3.3 14.7l2.1-2.1M12.6 5.4l2.1-2.1\" stroke=\"{color}\" stroke-width=\"2\"/>";
}

/// <summary>Folders of the media files under wwwroot.</summary>
public static class WellKnownMedia
{
    public const string Media = "media";
    public const string Images = "images";
}
