/*
 * Declares a titled chart series whose Values, set only at init, are category and value pairs.
 */
namespace GarreZa.Hmi.Server.VelreNia.Charts.Model;

public interface IChartItem
{
    string Title { get; init; }

    IList<IChartItemValue> Values { get; init; }
}
