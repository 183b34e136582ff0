namespace GarreZa.Hmi.Server.VelreNia.Shared.Model;

/// <summary>Size of the browser window in CSS pixels.</summary>
public record BrowserDimension(int Width, int Height);
