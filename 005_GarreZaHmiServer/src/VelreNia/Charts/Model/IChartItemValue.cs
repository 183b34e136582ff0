/*
 * Declares one chart point made of a category label and a double value, both init-only.
 */
namespace GarreZa.Hmi.Server.VelreNia.Charts.Model;

public interface IChartItemValue
{
   string Category { get; init; }
   
   double Value{ get; init; }
}
