/*
 * Describes one dashboard tile: the component type to render, its parameter dictionary, and its
 * grid row, column and span.
 */
namespace GarreZa.Hmi.Server.VelreNia.Dashboard.Model;

public class DashboardComponentInfo
{
    public Type Type { get; set; }
#pragma warning disable CS0618
    public Dictionary<string, object> Parameters { get; set; }
    public int Row { get; set; }
    public int Column { get; set; }
    public int ColumnSpan { get; set; }
}
